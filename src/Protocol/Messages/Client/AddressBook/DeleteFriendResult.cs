/*
 * Carries a single chat table id under ChatTableId in a message tagged DeleteFriendResult. The
 * public constructor writes it. Convert rejects other tags with null and hands matching messages
 * to the private constructor, which reads the id back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class DeleteFriendResult : DictionaryMessage
    {
        public string ChatTableId { get; }

        public DeleteFriendResult(string chatTableId) : base(AddressBookTags.DeleteFriendResult)
        {
            ChatTableId = chatTableId;

            AddMessage(AddressBookTags.ChatTableId, new StringElement(chatTableId));
        }

        private DeleteFriendResult(Message message) : base(message)
        {
            ChatTableId = GetElement<StringElement>(AddressBookTags.ChatTableId).Value;
        }

        public new static DeleteFriendResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.DeleteFriendResult)
                return null;

            return new DeleteFriendResult(message);
        }
    }
}
