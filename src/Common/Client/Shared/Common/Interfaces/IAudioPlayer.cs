namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// The platform's player of audio messages.
    /// </summary>
    public interface IAudioPlayer
    {
        /// <summary>
        /// Plays the audio file and returns when it has ended.
        /// </summary>
        void Play(string filePath);
    }
}
