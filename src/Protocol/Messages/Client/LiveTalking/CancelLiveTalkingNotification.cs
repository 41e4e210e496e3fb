/*
 * Tells a party that a live talk was cancelled. It carries the chat table id, the sender id and
 * whether the sender is offline. The constructor writes all three elements. Once Convert has
 * matched the tag, the private constructor reads all three back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class CancelLiveTalkingNotification : DictionaryMessage
    {
        public string ChatTableId { get; }

        public bool IsSenderOffline { get; }

        public string SenderId { get; }

        /// <summary>
        /// isSenderOffline defaults to false. A call with two arguments still writes an explicit
        /// false element rather than leaving the flag out.
        /// </summary>
        public CancelLiveTalkingNotification(string chatTableId, string senderId, bool isSenderOffline = false)
            : base(LiveTalkingTags.CancelLiveTalkingNotification)
        {
            ChatTableId = chatTableId;
            SenderId = senderId;
            IsSenderOffline = isSenderOffline;
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
            AddMessage(LiveTalkingTags.IsSenderOffline, new BoolElement(isSenderOffline));
            AddMessage(LiveTalkingTags.SenderId, new StringElement(senderId));
        }

        private CancelLiveTalkingNotification(Message message) : base(message)
        {
            SenderId = GetElement<StringElement>(LiveTalkingTags.SenderId).Value;
            IsSenderOffline = GetElement<BoolElement>(LiveTalkingTags.IsSenderOffline).Value;
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
        }

        public static CancelLiveTalkingNotification Convert(Message message)
        {
            // Only a CancelLiveTalkingNotification tag reaches the private constructor; every
            // other message gives null.
            return message.Tag != LiveTalkingTags.CancelLiveTalkingNotification
                ? null
                : new CancelLiveTalkingNotification(message);
        }
    }
}
