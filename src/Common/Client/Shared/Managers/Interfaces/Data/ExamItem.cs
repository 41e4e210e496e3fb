namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// One exam of a diagnosis package.
    /// </summary>
    public class ExamItem
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public string PackageId { get; set; }
    }
}
