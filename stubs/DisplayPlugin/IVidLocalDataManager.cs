// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces
{
    /// <summary>
    /// The client's local data, where the plugin keeps its models.
    /// </summary>
    public interface IVidLocalDataManager
    {
    }
}
