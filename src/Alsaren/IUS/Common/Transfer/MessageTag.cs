using System.Collections.Concurrent;
using System.Linq;

namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// Names a message or an element on the wire. Only the id is written; a reader finds the tag,
    /// and so the transfer type of what follows, among the registered tags.
    /// </summary>
    public class MessageTag
    {
        /// <summary>
        /// Holds from the start the tags of the transfer layer's own ResultMessage.
        /// </summary>
        private static readonly ConcurrentDictionary<int, MessageTag> _registeredTags = new ConcurrentDictionary<int, MessageTag>(
            new[] { ResultMessage.ResultTag, ResultMessage.CodeTag }.ToDictionary(tag => tag.Id));

        public int Id { get; }

        public string Name { get; }

        public TransferType TransferType { get; }

        public MessageTag(int id, string name, TransferType transferType)
        {
            Id = id;
            Name = name;
            TransferType = transferType;
        }

        public static void RegisterTag(MessageTag tag)
        {
            _registeredTags[tag.Id] = tag;
        }

        /// <summary>
        /// Returns null when no tag with this id has been registered.
        /// </summary>
        internal static MessageTag FindTag(int id)
        {
            MessageTag tag;
            return _registeredTags.TryGetValue(id, out tag) ? tag : null;
        }

        public override string ToString()
        {
            return $"{Name}({Id})";
        }
    }
}
