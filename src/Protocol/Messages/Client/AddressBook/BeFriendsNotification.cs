/*
 * Carries one other-party id, written under OtherPartyId by the public constructor and read back
 * by the private one. Convert invokes the private constructor only when the message tag is
 * BeFriendsNotification.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class BeFriendsNotification : DictionaryMessage
    {
        public string OtherPartyId { get; }

        public BeFriendsNotification(string otherPartyId)
            : base(AddressBookTags.BeFriendsNotification)
        {
            OtherPartyId = otherPartyId;
            AddMessage(AddressBookTags.OtherPartyId, new StringElement(otherPartyId));
        }

        private BeFriendsNotification(Message message)
            : base(message)
        {
            OtherPartyId = GetElement<StringElement>(AddressBookTags.OtherPartyId).Value;
        }

        /// <summary>
        /// A null result means the message has some other tag.
        /// </summary>
        public static BeFriendsNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.BeFriendsNotification
                ? new BeFriendsNotification(message)
                : null;
        }
    }
}
