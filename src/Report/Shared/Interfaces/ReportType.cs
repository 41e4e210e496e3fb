namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Where a report was made: on this client or on the server.
    /// </summary>
    public enum ReportType
    {
        LocalReport,
        RemoteReport
    }
}
