// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces
{
    /// <summary>
    /// The client's display channels, as the plugin drives them.
    /// </summary>
    public interface IVidProxyChannelManager
    {
    }
}
