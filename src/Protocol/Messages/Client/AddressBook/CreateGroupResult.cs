/*
 * Holds the id of a newly created group as the single GroupId entry of a message tagged
 * CreateGroupResult. One constructor writes the entry and the private one reads it back. Convert
 * returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class CreateGroupResult : DictionaryMessage
    {
        public string GroupId { get; }

        public CreateGroupResult(string groupId) : base(AddressBookTags.CreateGroupResult)
        {
            GroupId = groupId;

            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
        }

        private CreateGroupResult(Message message) : base(message)
        {
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
        }

        public new static CreateGroupResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.CreateGroupResult)
                return null;

            return new CreateGroupResult(message);
        }
    }
}
