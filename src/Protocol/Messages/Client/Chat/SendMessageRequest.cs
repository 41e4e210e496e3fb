/*
 * Builds and parses an outgoing chat message using the same five element tags as
 * ReceiveMessageNotification. Time and sender id are written into the message but not kept as
 * properties. The private constructor reads back only the id, receiver and content.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// A chat message of the sender to a chat table (the receiver); the server answers with
    /// SendMessageResult.
    /// </summary>
    public class SendMessageRequest : ClientRequestMessage
    {
        public string MessageId { get; }

        public string ReceiverId { get; }

        public string Content { get; }

        public SendMessageRequest(string messageId, DateTime time, string senderId, string receiverId, string content) : base(ChatTags.SendMessage)
        {
            MessageId = messageId;
            ReceiverId = receiverId;
            Content = content;
            // All five elements are written even though only three are exposed here, so the
            // encoded message still carries time and sender.
            AddMessage(ChatTags.MessageId, new StringElement(messageId));
            AddMessage(ChatTags.MessageTime, new DateTimeElement(time));
            AddMessage(ChatTags.SenderId, new StringElement(senderId));
            AddMessage(ChatTags.ReceiverId, new StringElement(receiverId));
            AddMessage(ChatTags.MessageContent, new StringElement(content));
        }

        private SendMessageRequest(Message message) : base(message)
        {
            MessageId = GetElement<StringElement>(ChatTags.MessageId).Value;
            ReceiverId = GetElement<StringElement>(ChatTags.ReceiverId).Value;
            Content = GetElement<StringElement>(ChatTags.MessageContent).Value;
        }

        /// <summary>
        /// Hides the base Convert and returns null when the tag is not SendMessage.
        /// </summary>
        public new static SendMessageRequest Convert(Message message)
        {
            if (message.Tag != ChatTags.SendMessage)
            {
                return null;
            }
            return new SendMessageRequest(message);
        }
    }
}
