/*
 * Carries a group id and an account id in a message tagged ConversationMemberRemovedNotification.
 * The first constructor writes both entries. The message constructor, also used by Convert, reads
 * them back with the same keys. Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ConversationMemberRemovedNotification : DictionaryMessage
    {
        public string GroupId { get; }

        public string AccountId { get; }

        public ConversationMemberRemovedNotification(string groupId, string accountId) : base(AddressBookTags.ConversationMemberRemovedNotification)
        {
            GroupId = groupId;
            AccountId = accountId;
            

            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
            // The account key comes from AccountTags rather than AddressBookTags, and the reading
            // constructor uses the same key.
            AddMessage(AccountTags.AccountId, new StringElement(accountId));
        }

        public ConversationMemberRemovedNotification(Message message) : base(message)
        {
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static ConversationMemberRemovedNotification Convert(Message message)
        {
            if (message.Tag != AddressBookTags.ConversationMemberRemovedNotification)
                return null;

            return new ConversationMemberRemovedNotification(message);
        }
    }
}
