/*
 * Wraps a LiveTalkingMessage in a notification that a live talk was accepted. The constructor
 * nests the message. The parsing path finds it again under LiveTalkingTags.LiveTalkingMessage and
 * converts it.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class AcceptLiveTalkingNotification : DictionaryMessage
    {
        public LiveTalkingMessage LiveTalkingMessage { get; }

        public AcceptLiveTalkingNotification(LiveTalkingMessage liveTalkingMessage)
            : base(LiveTalkingTags.AcceptLiveTalkingNotification)
        {
            LiveTalkingMessage = liveTalkingMessage;
            AddMessage(liveTalkingMessage);
        }

        private AcceptLiveTalkingNotification(Message message) : base(message)
        {
            // If the nested message carries another tag, LiveTalkingMessage.Convert returns null,
            // and this property is then null.
            LiveTalkingMessage = LiveTalking.LiveTalkingMessage.Convert(GetMessage(LiveTalkingTags.LiveTalkingMessage));
        }

        public static AcceptLiveTalkingNotification Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.AcceptLiveTalkingNotification
                ? null
                : new AcceptLiveTalkingNotification(message);
        }
    }
}
