/*
 * Carries the other party's name for a rejected friend application as one string element. The
 * public constructor writes it, and Convert, after matching the tag, reads it back through the
 * private constructor.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyFriendRejectNotification : DictionaryMessage
    {
        public string OtherPartyName { get; }

        public ApplyFriendRejectNotification(string otherPartyName)
            : base(AddressBookTags.ApplyFriendRejectNotification)
        {
            OtherPartyName = otherPartyName;
            AddMessage(AddressBookTags.OtherPartyName, new StringElement(otherPartyName));
        }

        private ApplyFriendRejectNotification(Message message)
            : base(message)
        {
            OtherPartyName = GetElement<StringElement>(AddressBookTags.OtherPartyName).Value;
        }

        /// <summary>
        /// Yields null for any message with a different tag.
        /// </summary>
        public static ApplyFriendRejectNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyFriendRejectNotification
                ? new ApplyFriendRejectNotification(message)
                : null;
        }
    }
}
