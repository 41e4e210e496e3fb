/*
 * Builds and parses the request for one chat table. The public constructor writes the id as a
 * string element under ChatTableId, and Convert rebuilds the request from a received message by
 * reading that element back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// Asks for a chat table with its members; the server answers with a ChatTableMessage.
    /// </summary>
    public class GetChatTableRequest : ClientRequestMessage
    {
        public string ChatTableId { get; }

        public GetChatTableRequest(string chatTableId) : base(ChatTags.GetChatTable)
        {
            ChatTableId = chatTableId;
            AddMessage(ChatTags.ChatTableId, new StringElement(chatTableId));
        }

        private GetChatTableRequest(Message message) : base(message)
        {
            ChatTableId = GetElement<StringElement>(ChatTags.ChatTableId).Value;
        }

        /// <summary>
        /// Returns null rather than throwing when the tag differs, and hides the base Convert so
        /// callers get this type.
        /// </summary>
        public new static GetChatTableRequest Convert(Message message)
        {
            if (message.Tag != ChatTags.GetChatTable)
            {
                return null;
            }
            return new GetChatTableRequest(message);
        }
    }
}
