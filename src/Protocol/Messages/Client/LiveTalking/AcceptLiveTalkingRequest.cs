/*
 * Client request to accept a live talk, identified only by its chat table id. The id is written
 * under LiveTalkingTags.ChatTableId and read back from there once Convert finds the matching tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class AcceptLiveTalkingRequest : ClientRequestMessage
    {
        public string ChatTableId { get; }

        public AcceptLiveTalkingRequest(string chatTableId) : base(LiveTalkingTags.AcceptLiveTalkingRequest)
        {
            ChatTableId = chatTableId;
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
        }

        private AcceptLiveTalkingRequest(Message message) : base(message)
        {
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
        }

        public static AcceptLiveTalkingRequest Convert(Message message)
        {
            // Returns null for any other tag; the private constructor runs only on a match.
            return message.Tag != LiveTalkingTags.AcceptLiveTalkingRequest ? null : new AcceptLiveTalkingRequest(message);
        }
    }
}
