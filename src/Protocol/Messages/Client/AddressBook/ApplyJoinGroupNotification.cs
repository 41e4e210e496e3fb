/*
 * Carries an application to join a group as four string elements: application id, sender id, group
 * id and text. It follows the friend notification layout but stores the group id under the GroupId
 * tag where that one has a target id. Convert matches the ApplyJoinGroupNotification tag and only
 * then decodes.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyJoinGroupNotification : DictionaryMessage
    {
        public string ApplyId { get; }
        public string SenderId { get; }
        public string GroupId { get; }
        public string Message { get; }

        /// <summary>
        /// Unlike ApplyFriendRequest, the text is passed through as given, with no replacement of
        /// null.
        /// </summary>
        public ApplyJoinGroupNotification(string applyId, string senderId, string groupId, string message)
            : base(AddressBookTags.ApplyJoinGroupNotification)
        {
            ApplyId = applyId;
            SenderId = senderId;
            GroupId = groupId;
            Message = message;

            AddMessage(AddressBookTags.ApplyId, new StringElement(ApplyId));
            AddMessage(AddressBookTags.ApplySenderId, new StringElement(senderId));
            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
            AddMessage(AddressBookTags.ApplyMessage, new StringElement(message));
        }

        private ApplyJoinGroupNotification(Message message)
            : base(message)
        {
            ApplyId = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
            SenderId = GetElement<StringElement>(AddressBookTags.ApplySenderId).Value;
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
            Message = GetElement<StringElement>(AddressBookTags.ApplyMessage).Value;
        }

        /// <summary>
        /// Null is returned for any other tag.
        /// </summary>
        public static ApplyJoinGroupNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyJoinGroupNotification
                ? new ApplyJoinGroupNotification(message)
                : null;
        }
    }
}
