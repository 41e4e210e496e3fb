namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Whether an exam data's images are on this computer.
    /// </summary>
    public enum DownloadState
    {
        Idle,
        Downloading,
        Downloaded,
        DownloadFailed
    }
}
