/*
 * Client request to cancel a live talk, naming the chat table and the sender. Both ids are written
 * as string elements at construction. The private constructor reads them back by tag, and Convert
 * reaches it only when the tag is CancelLiveTalkingRequest.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class CancelLiveTalkingRequest : ClientRequestMessage
    {
        public string ChatTableId { get; }

        public string SenderId { get; }

        /// <summary>
        /// Unlike the cancel notification, this request carries no offline flag, only the two ids.
        /// </summary>
        public CancelLiveTalkingRequest(string chatTableId, string senderId) : base(LiveTalkingTags.CancelLiveTalkingRequest)
        {
            ChatTableId = chatTableId;
            SenderId = senderId;
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
            AddMessage(LiveTalkingTags.SenderId, new StringElement(senderId));
        }

        private CancelLiveTalkingRequest(Message message) : base(message)
        {
            SenderId = GetElement<StringElement>(LiveTalkingTags.SenderId).Value;
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
        }

        public static CancelLiveTalkingRequest Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.CancelLiveTalkingRequest ? null : new CancelLiveTalkingRequest(message);
        }
    }
}
