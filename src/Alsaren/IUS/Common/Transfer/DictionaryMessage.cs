namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// A message whose element holds child messages by tag. The typed messages of the protocol
    /// derive from it: one constructor builds a message to send, the other wraps a message that
    /// was read, sharing its children.
    /// </summary>
    public class DictionaryMessage : Message
    {
        private DictionaryElement Children
        {
            get { return (DictionaryElement)Element; }
        }

        public DictionaryMessage(MessageTag tag)
            : base(tag, new DictionaryElement())
        {
        }

        public DictionaryMessage(Message message)
            : base(message.Tag, message.Element)
        {
        }

        public void AddMessage(MessageTag tag, MessageElement element)
        {
            Children.AddMessage(new Message(tag, element));
        }

        /// <summary>
        /// Adds the message under its own tag.
        /// </summary>
        public void AddMessage(Message message)
        {
            Children.AddMessage(message);
        }

        public bool HasTag(MessageTag tag)
        {
            return Children.HasTag(tag);
        }

        public Message GetMessage(MessageTag tag)
        {
            return Children.GetMessage(tag);
        }

        public T GetElement<T>(MessageTag tag) where T : MessageElement
        {
            return (T)Children.GetMessage(tag).Element;
        }
    }
}
