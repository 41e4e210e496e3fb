/*
 * Carries a friend's id under FriendId in a message tagged DeleteFriendNotification. The public
 * constructor writes that entry. Convert checks the tag, returns null on a mismatch, and otherwise
 * lets the private constructor read the id back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class DeleteFriendNotification : DictionaryMessage
    {
        public string FriendId { get; }

        public DeleteFriendNotification(string friendId) : base(AddressBookTags.DeleteFriendNotification)
        {
            FriendId = friendId;

            AddMessage(AddressBookTags.FriendId, new StringElement(FriendId));
        }

        private DeleteFriendNotification(Message message) : base(message)
        {
            FriendId = GetElement<StringElement>(AddressBookTags.FriendId).Value;
        }

        public new static DeleteFriendNotification Convert(Message message)
        {
            if (message.Tag != AddressBookTags.DeleteFriendNotification)
                return null;

            return new DeleteFriendNotification(message);
        }
    }
}
