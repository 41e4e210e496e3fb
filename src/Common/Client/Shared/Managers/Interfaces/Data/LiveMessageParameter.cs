/*
 * Builds live-invitation content by putting the kind marker before the stored text. The base
 * TryGetPayload parses it back.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An invitation to watch a terminal's live video: "LIVE:terminalId:displayName".
    /// </summary>
    public class LiveMessageParameter : ChatMessageParameter
    {
        private const string Kind = "LIVE:";

        /// <summary>
        /// Stored verbatim. Callers must supply the "terminalId:displayName" form, because nothing
        /// here joins or splits it.
        /// </summary>
        private readonly string _content;

        public override string Content => Kind + _content;

        public LiveMessageParameter(string messageId, string tableId, string content)
            : base(messageId, tableId)
        {
            _content = content;
        }

        public static bool TryParseContent(string content, out string liveContent)
        {
            return TryGetPayload(content, Kind, out liveContent);
        }
    }
}
