// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The exam image the plugin shows.
    /// </summary>
    public class VidExamData
    {
        public VidExamData(string id, string examRecordId, bool isMovie, string fileName)
        {
        }
    }
}
