// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The frames of one exam image, as the plugin reads them.
    /// </summary>
    public interface IVidDisplayChannel
    {
    }
}
