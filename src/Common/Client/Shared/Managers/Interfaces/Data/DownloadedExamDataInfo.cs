namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A downloaded file of an exam data, kept in the local database.
    /// </summary>
    public class DownloadedExamDataInfo : LocalDbModelBase
    {
        public string ExamRecordId { get; set; }

        public string ExamDataId { get; set; }

        public string FilePath { get; set; }
    }
}
