/*
 * An empty message whose tag, DuplicatedGroupName, is its only content, because neither
 * constructor adds entries. Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class DuplicatedGroupNameResult : DictionaryMessage
    {
        public DuplicatedGroupNameResult() : base(AddressBookTags.DuplicatedGroupName)
        {
        }

        public DuplicatedGroupNameResult(Message message) : base(message)
        {
        }

        public new static DuplicatedGroupNameResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.DuplicatedGroupName)
                return null;

            return new DuplicatedGroupNameResult(message);
        }
    }
}
