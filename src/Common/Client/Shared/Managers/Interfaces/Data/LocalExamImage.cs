namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An image taken on this computer for an exam record.
    /// </summary>
    public class LocalExamImage
    {
        public string Id { get; }

        public string ExamRecordId { get; }

        public byte[] ImageBytes { get; }

        public LocalExamImage(byte[] imageBytes, string examRecordId, string id)
        {
            ImageBytes = imageBytes;
            ExamRecordId = examRecordId;
            Id = id;
        }
    }
}
