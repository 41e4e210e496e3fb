// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces
{
    /// <summary>
    /// The client's display settings, as the plugin reads them.
    /// </summary>
    public interface IDisplayPluginSetting
    {
    }
}
