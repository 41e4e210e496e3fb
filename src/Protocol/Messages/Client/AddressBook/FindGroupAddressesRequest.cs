/*
 * Carries a search keyword under AddressKeyword in a request tagged FindGroupAddresses. The public
 * constructor writes the keyword and the private one reads it back from a received message.
 * Convert returns null if the tag is anything else.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FindGroupAddressesRequest : ClientRequestMessage
    {
        public string Keyword { get; }

        public FindGroupAddressesRequest(string keyword) : base(AddressBookTags.FindGroupAddresses)
        {
            Keyword = keyword;

			AddMessage(AddressBookTags.AddressKeyword, new StringElement(keyword));
        }

        private FindGroupAddressesRequest(Message message) : base(message)
        {
            Keyword = GetElement<StringElement>(AddressBookTags.AddressKeyword).Value;
        }

        public new static FindGroupAddressesRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FindGroupAddresses)
                return null;

            return new FindGroupAddressesRequest(message);
        }
    }
}
