// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces
{
    /// <summary>
    /// Where the plugin stores the images it saves.
    /// </summary>
    public interface IDisplayPluginLocalExamImageManager
    {
    }
}
