/*
 * Reply to a sent chat message, giving the id assigned to the message and its time. The id goes
 * under ChatTags.MessageId as a StringElement and the time under ChatTags.MessageTime as a
 * DateTimeElement. The private constructor reads both with those keys and element types, and
 * Convert returns null unless the tag is SendMessageResult.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    internal class SendMessageResult : DictionaryMessage
    {
        public string MessageId { get; }
        public System.DateTime Time { get; }

        public SendMessageResult(string messageId, System.DateTime time) :base(ChatTags.SendMessageResult)
        {
            this.MessageId = messageId;
            this.Time = time;
            this.AddMessage(ChatTags.MessageId, new StringElement(messageId));
            this.AddMessage(ChatTags.MessageTime, new DateTimeElement(time));
        }

        private SendMessageResult(Message message)
            : base(message)
        {
            this.MessageId = this.GetElement<StringElement>(ChatTags.MessageId).Value;
            this.Time = this.GetElement<DateTimeElement>(ChatTags.MessageTime).Value;
        }

        public static SendMessageResult Convert(Message message)
        {
            if (message.Tag != ChatTags.SendMessageResult)
            {
                return null;
            }

            return new SendMessageResult(message);
        }
    }
}
