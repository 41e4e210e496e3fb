/*
 * Builds and parses text chat messages around one shared "TEXT:" prefix. Content writes the prefix
 * before Text, and TryParseContent hands the same prefix to the base class's TryGetPayload.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A text message: "TEXT:text".
    /// </summary>
    public class TextMessageParameter : ChatMessageParameter
    {
        private const string Kind = "TEXT:";

        public string Text { get; }

        /// <summary>
        /// Example: Text "hi" gives Content "TEXT:hi". A null Text gives just "TEXT:".
        /// </summary>
        public override string Content => Kind + Text;

        public TextMessageParameter(string messageId, string tableId, string text)
            : base(messageId, tableId)
        {
            Text = text;
        }

        public static bool TryParseContent(string content, out string text)
        {
            return TryGetPayload(content, Kind, out text);
        }
    }
}
