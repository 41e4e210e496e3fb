/*
 * Builds and reads audio chat content. Content is rebuilt from the token and duration on every
 * read. TryParseContent reverses it by letting the base TryGetPayload check and strip the kind
 * marker, then splitting what remains.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An audio message: "AUDIO:audioToken;durationInSeconds", the token naming the file on the
    /// chat storage server.
    /// </summary>
    public class AudioMessageParameter : ChatMessageParameter
    {
        private const string Kind = "AUDIO:";

        private readonly string _audioToken;
        private readonly int _durationInSeconds;

        public override string Content => $"{Kind}{_audioToken};{_durationInSeconds}";

        public AudioMessageParameter(string messageId, string tableId, string audioToken, int durationInSeconds)
            : base(messageId, tableId)
        {
            _audioToken = audioToken;
            _durationInSeconds = durationInSeconds;
        }

        /// <summary>
        /// A duration that is not a number gives 0.
        /// </summary>
        public static bool TryParseContent(string content, out string audioToken, out int durationInSeconds)
        {
            string payload;
            // Both outputs are set before the marker check, so a false return still leaves a null
            // token and 0.
            audioToken = null;
            durationInSeconds = 0;
            if (!TryGetPayload(content, Kind, out payload))
            {
                return false;
            }
            // The split is at the last ';', so a token holding ';' keeps it. Payload "ab;c;12"
            // gives token "ab;c" and 12.
            var separator = payload.LastIndexOf(';');
            // With no ';', the whole payload is the token and the duration stays 0.
            audioToken = separator < 0 ? payload : payload.Substring(0, separator);
            if (separator >= 0)
            {
                // The parse result is ignored. A failed parse leaves 0 and the method still
                // returns true, so "ab;x" gives token "ab" and 0.
                int.TryParse(payload.Substring(separator + 1), out durationInSeconds);
            }
            return true;
        }
    }
}
