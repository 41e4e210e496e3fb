/*
 * Asks to rename a group, carrying the group id and the new name as two string elements under the
 * ChangeGroupName tag. It derives from DictionaryMessage, not ClientRequestMessage as several
 * other requests here do. Convert returns null for other tags and otherwise reads both strings
 * back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ChangeGroupNameRequest : DictionaryMessage
    {
        public string GroupId { get; }

        public string GroupName { get; }

        public ChangeGroupNameRequest(string groupId, string groupName)
            : base(AddressBookTags.ChangeGroupName)
        {
            GroupId = groupId;
            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
            GroupName = groupName;
            AddMessage(AddressBookTags.GroupName, new StringElement(groupName));
        }

        /// <summary>
        /// Expects both the GroupId and GroupName elements to be present in the message.
        /// </summary>
        private ChangeGroupNameRequest(Message message)
            : base(message)
        {
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
            GroupName = GetElement<StringElement>(AddressBookTags.GroupName).Value;
        }

        public static ChangeGroupNameRequest Convert(Message message)
        {
            return message.Tag == AddressBookTags.ChangeGroupName
                ? new ChangeGroupNameRequest(message)
                : null;
        }
    }
}
