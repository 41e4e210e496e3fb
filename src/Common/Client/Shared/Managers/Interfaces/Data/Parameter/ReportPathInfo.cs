namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter
{
    /// <summary>
    /// Where the reports of an organization are saved.
    /// </summary>
    public class ReportPathInfo
    {
        public string Organization { get; set; }

        public string OrganizationName { get; set; }

        public string Path { get; set; }

        public bool IsDefault { get; set; }
    }
}
