namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// A tag and the element it names.
    /// </summary>
    public class Message
    {
        public MessageTag Tag { get; }

        public MessageElement Element { get; }

        public Message(MessageTag tag, MessageElement element)
        {
            Tag = tag;
            Element = element;
        }

        public override string ToString()
        {
            return Tag.ToString();
        }
    }
}
