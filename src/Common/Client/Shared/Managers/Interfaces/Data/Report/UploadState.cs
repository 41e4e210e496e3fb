namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// Where a report is on its way to the server.
    /// </summary>
    public enum UploadState
    {
        ReportWaitForUpload,
        ReportWaitInUploadSequence,
        ReportUploading,
        ReportUploadSuccess,
        ReportUploadFailed
    }
}
