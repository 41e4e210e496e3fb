namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An image of an obstetric growth graph; reports show it among the OB images.
    /// </summary>
    public class ObGraphImage : LocalExamImage
    {
        public ObGraphImage(byte[] imageBytes, string examRecordId, string id) : base(imageBytes, examRecordId, id)
        {
        }
    }
}
