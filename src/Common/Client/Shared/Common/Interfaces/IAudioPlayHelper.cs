namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// The platform's audio output.
    /// </summary>
    public interface IAudioPlayHelper
    {
        /// <summary>
        /// True when sound goes to the speaker rather than the earpiece.
        /// </summary>
        bool IsSpeakerPlay { get; }
    }
}
