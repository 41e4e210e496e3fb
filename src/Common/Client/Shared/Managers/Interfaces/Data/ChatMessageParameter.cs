namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A chat message to send, whose content is "KIND:payload". Kept messages of this account
    /// carry "SEND" before it and local-only ones "SELF", which the parsing skips.
    /// </summary>
    public abstract class ChatMessageParameter : IMessageContentParameter
    {
        public string MessageId { get; }

        public string TableId { get; }

        public abstract string Content { get; }

        protected ChatMessageParameter(string messageId, string tableId)
        {
            MessageId = messageId;
            TableId = tableId;
        }

        /// <summary>
        /// The payload of a content of the given kind (such as "TEXT:"), false for another kind.
        /// </summary>
        protected static bool TryGetPayload(string content, string kind, out string payload)
        {
            payload = null;
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            var body = content.StartsWith("SEND") || content.StartsWith("SELF") ? content.Substring(4) : content;
            if (!body.StartsWith(kind))
            {
                return false;
            }
            payload = body.Substring(kind.Length);
            return true;
        }
    }
}
