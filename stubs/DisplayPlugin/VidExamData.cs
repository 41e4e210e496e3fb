// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The exam image the plugin shows.
    /// </summary>
    public class VidExamData
    {
        public string Id { get; }

        public string ExamRecordId { get; }

        public bool IsMovie { get; }

        public string FileName { get; }

        public VidExamData(string id, string examRecordId, bool isMovie, string fileName)
        {
            Id = id;
            ExamRecordId = examRecordId;
            IsMovie = isMovie;
            FileName = fileName;
        }
    }
}
