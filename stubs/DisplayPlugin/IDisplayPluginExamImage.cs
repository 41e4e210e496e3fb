// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An image the plugin saved from an exam.
    /// </summary>
    public interface IDisplayPluginExamImage
    {
        string Id { get; }

        string ExamRecordId { get; }

        byte[] ImageBytes { get; }
    }
}
