/*
 * Carries a single application id under ApplyId in a message tagged FriendApplyByOtherExistResult.
 * One constructor writes the id and the private one reads it back. Convert returns null rather
 * than parsing a message with another tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FriendApplyByOtherExistResult : DictionaryMessage
    {
        public string ApplyId { get; }

        public FriendApplyByOtherExistResult(string applyId) : base(AddressBookTags.FriendApplyByOtherExistResult)
        {
            ApplyId = applyId;

            AddMessage(AddressBookTags.ApplyId, new StringElement(applyId));
        }

        private FriendApplyByOtherExistResult(Message message) : base(message)
        {
            ApplyId = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
        }

        public new static FriendApplyByOtherExistResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FriendApplyByOtherExistResult)
                return null;

            return new FriendApplyByOtherExistResult(message);
        }
    }
}
