/*
 * Wraps a friend application notice as four string elements: application id, sender id, target id
 * and text. The public constructor fills both the properties and the elements. Convert checks the
 * tag and only then runs the private constructor, which reads the same four elements back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyFriendNotification : DictionaryMessage
    {
        public string ApplyId { get; }
        public string SenderId { get; }
        public string TargetId { get; }
        public string Message { get; }

        public ApplyFriendNotification(string applyId, string senderId, string targetId, string message)
            : base(AddressBookTags.ApplyFriendNotification)
        {
            ApplyId = applyId;
            SenderId = senderId;
            TargetId = targetId;
            Message = message;

            AddMessage(AddressBookTags.ApplyId, new StringElement(ApplyId));
            AddMessage(AddressBookTags.ApplySenderId, new StringElement(senderId));
            AddMessage(AddressBookTags.ApplyTargetId, new StringElement(targetId));
            AddMessage(AddressBookTags.ApplyMessage, new StringElement(message));
        }

        /// <summary>
        /// Reads by the same tags the public constructor writes, so a message built here decodes to
        /// the same values. It is private, so it is reached only through Convert after the tag
        /// check.
        /// </summary>
        private ApplyFriendNotification(Message message)
            : base(message)
        {
            ApplyId = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
            SenderId = GetElement<StringElement>(AddressBookTags.ApplySenderId).Value;
            TargetId = GetElement<StringElement>(AddressBookTags.ApplyTargetId).Value;
            Message = GetElement<StringElement>(AddressBookTags.ApplyMessage).Value;
        }

        /// <summary>
        /// Returns null instead of an instance when the tag differs, so a caller can test an
        /// incoming message against this type by checking for null.
        /// </summary>
        public static ApplyFriendNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyFriendNotification
                ? new ApplyFriendNotification(message)
                : null;
        }
    }
}
