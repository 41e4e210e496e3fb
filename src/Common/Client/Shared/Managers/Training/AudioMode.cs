namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// The sound a pusher takes: the microphone alone, or the microphone mixed with the speaker.
    /// </summary>
    public enum AudioMode
    {
        Mic,
        Mix
    }
}
