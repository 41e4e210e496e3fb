/*
 * Notification carrying the id of a dismissed group. The id is written and read under GroupId.
 * Convert hides the inherited Convert and returns null unless the message carries the
 * GroupDismissedNotification tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class GroupDismissedNotification : DictionaryMessage
    {
        public string GroupId { get; }

        public GroupDismissedNotification(string groupId) : base(AddressBookTags.GroupDismissedNotification)
        {
            GroupId = groupId;

            AddMessage(AddressBookTags.GroupId,new StringElement(groupId));
        }

        private GroupDismissedNotification(Message message):base(message)
        {
            GroupId=GetElement<StringElement>(AddressBookTags.GroupId).Value;
        }


        public new static GroupDismissedNotification Convert(Message message)
        {
            if (message.Tag!=AddressBookTags.GroupDismissedNotification)
            {
                return null;
            }
            return new GroupDismissedNotification(message);
        }
    }
}
