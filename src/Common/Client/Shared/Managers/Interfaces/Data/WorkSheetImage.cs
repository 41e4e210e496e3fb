namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An image of a measurement worksheet; reports show it among the worksheet images.
    /// </summary>
    public class WorkSheetImage : LocalExamImage
    {
        public WorkSheetImage(byte[] imageBytes, string examRecordId, string id) : base(imageBytes, examRecordId, id)
        {
        }
    }
}
