/*
 * Internal notification that a live talk is starting, pairing a LiveTalkingMessage with an apply
 * id. The live-talk details go in as a nested message and the apply id as a string element.
 * Parsing reads the id and converts the nested message back.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    class StartLiveTalkingNotification : DictionaryMessage
    {
        public string ApplyId { get; }

        public LiveTalkingMessage LiveTalkingMessage { get; }

        public StartLiveTalkingNotification(LiveTalkingMessage liveTalkingMessage, string applyId)
            : base(LiveTalkingTags.StartLiveTalkingNotification)
        {
            ApplyId = applyId;
            LiveTalkingMessage = liveTalkingMessage;
            // Added without a tag argument here; the parsing side looks it up under
            // LiveTalkingTags.LiveTalkingMessage.
            AddMessage(liveTalkingMessage);
            AddMessage(LiveTalkingTags.ApplyId, new StringElement(applyId));
        }

        private StartLiveTalkingNotification(Message message) : base(message)
        {
            ApplyId = GetElement<StringElement>(LiveTalkingTags.ApplyId).Value;
            LiveTalkingMessage = LiveTalking.LiveTalkingMessage.Convert(GetMessage(LiveTalkingTags.LiveTalkingMessage));
        }

        public static StartLiveTalkingNotification Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.StartLiveTalkingNotification ? null : new StartLiveTalkingNotification(message);
        }
    }
}
