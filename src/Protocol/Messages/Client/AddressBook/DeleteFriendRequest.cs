/*
 * Sends only a friend's id under FriendId in a request tagged DeleteFriend. Convert returns null
 * for any other tag; otherwise the private constructor reads the id back with the same key.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class DeleteFriendRequest : ClientRequestMessage
    {
        public string FriendId { get; }

        public DeleteFriendRequest(string friendId) : base(AddressBookTags.DeleteFriend)
        {
            FriendId = friendId;

            AddMessage(AddressBookTags.FriendId, new StringElement(friendId));
        }

        private DeleteFriendRequest(Message message) : base(message)
        {
            FriendId = GetElement<StringElement>(AddressBookTags.FriendId).Value;
        }

        public new static DeleteFriendRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.DeleteFriend)
                return null;

            return new DeleteFriendRequest(message);
        }
    }
}
