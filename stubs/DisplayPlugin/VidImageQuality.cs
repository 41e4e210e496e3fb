// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Which frames the plugin shows: by quality (HqVideo, PreviewVideo) and, for rendering,
    /// Quality before Speed or the other way round.
    /// </summary>
    public enum VidImageQuality
    {
        Speed,
        Quality,
        PreviewVideo,
        HqVideo
    }
}
