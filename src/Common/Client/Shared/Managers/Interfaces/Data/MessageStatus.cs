namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// How the sending of a chat message went.
    /// </summary>
    public enum MessageStatus
    {
        Sending,
        SendSuccess,
        SendFail,
        ChatTableNotExisting,
        NoPermissionSpeaking
    }
}
