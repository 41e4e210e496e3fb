using System.Collections.Generic;

namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// An ordered list of messages; the same tag may come any number of times.
    /// </summary>
    public class ListElement : MessageElement
    {
        private readonly List<Message> _messages = new List<Message>();

        public IReadOnlyList<Message> Value
        {
            get { return _messages; }
        }

        public void AddMessage(Message message)
        {
            _messages.Add(message);
        }

        public void AddMessage(MessageTag tag, MessageElement element)
        {
            _messages.Add(new Message(tag, element));
        }
    }
}
