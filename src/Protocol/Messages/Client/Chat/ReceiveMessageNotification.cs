/*
 * Wraps a relayed chat message as five tagged elements: id, time, sender, receiver and content.
 * The public constructor keeps each value as a property and writes its element. Convert checks the
 * tag, and the private constructor reads the same five tags back, so both sides must keep
 * identical tags and element types for a round trip to work.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// A chat message the server passes on to the members of its chat table (the receiver).
    /// </summary>
    public class ReceiveMessageNotification : DictionaryMessage
    {
        public string MessageId { get; }

        public DateTime Time { get; }

        public string SenderId { get; }

        public string ReceiverId { get; }

        public string Content { get; }

        public ReceiveMessageNotification(string messageId, DateTime time, string senderId, string receiverId, string content) : base(ChatTags.ReceiveMessageNotification)
        {
            MessageId = messageId;
            Time = time;
            SenderId = senderId;
            ReceiverId = receiverId;
            Content = content;
            // These element tags are the same ones SendMessageRequest writes, so one set of keys
            // covers the outgoing and relayed forms of a chat message.
            AddMessage(ChatTags.MessageId, new StringElement(messageId));
            AddMessage(ChatTags.MessageTime, new DateTimeElement(time));
            AddMessage(ChatTags.SenderId, new StringElement(senderId));
            AddMessage(ChatTags.ReceiverId, new StringElement(receiverId));
            AddMessage(ChatTags.MessageContent, new StringElement(content));
        }

        private ReceiveMessageNotification(Message message) : base(message)
        {
            MessageId = GetElement<StringElement>(ChatTags.MessageId).Value;
            // Time travels as a DateTimeElement, not a string, so it must be read with that
            // element type.
            Time = GetElement<DateTimeElement>(ChatTags.MessageTime).Value;
            SenderId = GetElement<StringElement>(ChatTags.SenderId).Value;
            ReceiverId = GetElement<StringElement>(ChatTags.ReceiverId).Value;
            Content = GetElement<StringElement>(ChatTags.MessageContent).Value;
        }

        /// <summary>
        /// Gives null for any other tag instead of throwing.
        /// </summary>
        public static ReceiveMessageNotification Convert(Message message)
        {
            if (message.Tag != ChatTags.ReceiveMessageNotification)
            {
                return null;
            }
            return new ReceiveMessageNotification(message);
        }
    }
}
