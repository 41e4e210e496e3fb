// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The physical size of a pixel the plugin measured for an exam record.
    /// </summary>
    public interface ILocalDisplayPluginMeasureInfo : IVidStorage
    {
        string ExamRecordId { get; }

        double PhysicalDeltaX { get; }

        double PhysicalDeltaY { get; }
    }
}
