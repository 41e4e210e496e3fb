// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A model the plugin keeps in the client's local data under its Id.
    /// </summary>
    public interface IVidStorage
    {
        string Id { get; }
    }
}
