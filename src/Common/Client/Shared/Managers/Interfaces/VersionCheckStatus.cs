/*
 * Steps and outcomes of checking for and downloading a newer version; None is the default.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public enum VersionCheckStatus
    {
        None,
        CheckVersionFailed,
        CurrentIsLatestVersion,
        FoundNewVersion,
        IsDownloading,
        DownloadFinished,
        NewVersionDownloaded
    }
}
