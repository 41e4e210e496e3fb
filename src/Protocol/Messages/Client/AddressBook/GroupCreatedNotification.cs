/*
 * Notification carrying the id of a created group. The id is written and read under GroupId. The
 * message tag it is built with, and that Convert checks before rebuilding it, is
 * AddressBookTags.GetUserAddress.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GroupCreatedNotification:DictionaryMessage
    {
        public string GroupId { get; }

        public GroupCreatedNotification(string groupId):base(AddressBookTags.GetUserAddress)
        {
           GroupId = groupId;

            AddMessage(AddressBookTags.GroupId,new StringElement(groupId));
        }

        private GroupCreatedNotification(Message message):base(message)
        {
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
        }

        /// <summary>
        /// Declared with new, so it hides the inherited Convert. A tag mismatch gives null.
        /// </summary>
        public new static GroupCreatedNotification Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetUserAddress)
            {
                return null;
            }
            return new GroupCreatedNotification(message);
        }
    }
}
