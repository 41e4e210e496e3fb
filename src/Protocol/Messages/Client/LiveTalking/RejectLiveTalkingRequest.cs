/*
 * Client request to reject a live talk, carrying only the chat table id. It is built with that id
 * as a string element and parsed back only after Convert confirms the RejectLiveTalkingRequest
 * tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class RejectLiveTalkingRequest : ClientRequestMessage
    {
        public string ChatTableId { get; }

        public RejectLiveTalkingRequest(string chatTableId) : base(LiveTalkingTags.RejectLiveTalkingRequest)
        {
            ChatTableId = chatTableId;
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
        }

        private RejectLiveTalkingRequest(Message message) : base(message)
        {
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
        }

        public static RejectLiveTalkingRequest Convert(Message message)
        {
            // Any other tag gives null, so the private constructor never reads ChatTableId from an
            // unrelated message.
            return message.Tag != LiveTalkingTags.RejectLiveTalkingRequest ? null : new RejectLiveTalkingRequest(message);
        }
    }
}
