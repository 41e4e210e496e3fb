using System.Collections.Generic;

namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// The child messages of a DictionaryMessage, one for each tag id, kept in the order they were
    /// first added.
    /// </summary>
    internal class DictionaryElement : MessageElement
    {
        private readonly List<Message> _messages = new List<Message>();
        private readonly Dictionary<int, int> _indexes = new Dictionary<int, int>();

        public IReadOnlyList<Message> Value
        {
            get { return _messages; }
        }

        /// <summary>
        /// A message whose tag is already held replaces the one held, in its place.
        /// </summary>
        public void AddMessage(Message message)
        {
            int index;
            if (_indexes.TryGetValue(message.Tag.Id, out index))
            {
                _messages[index] = message;
            }
            else
            {
                _indexes.Add(message.Tag.Id, _messages.Count);
                _messages.Add(message);
            }
        }

        public bool HasTag(MessageTag tag)
        {
            return _indexes.ContainsKey(tag.Id);
        }

        /// <summary>
        /// Throws KeyNotFoundException when no message with this tag is held.
        /// </summary>
        public Message GetMessage(MessageTag tag)
        {
            int index;
            if (!_indexes.TryGetValue(tag.Id, out index))
            {
                throw new KeyNotFoundException($"The message has no element {tag}.");
            }
            return _messages[index];
        }
    }
}
