namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// What a pusher or player reports about its stream.
    /// </summary>
    public enum LiveStatus
    {
        Connecting,
        Connected,
        ConnectionFail,
        Disconnected,
        StartBuffering,
        Buffering,
        StopBuffering,
        NoMediaDataReceived,
        DownloadSpeed
    }
}
