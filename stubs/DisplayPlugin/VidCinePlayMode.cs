// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// How the plugin plays a cine.
    /// </summary>
    public enum VidCinePlayMode
    {
        VidCinePlayMode_SingleLoop
    }
}
