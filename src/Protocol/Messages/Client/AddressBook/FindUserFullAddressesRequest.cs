/*
 * Sends a keyword under AddressKeyword in a request tagged FindUserFullAddressesRequest. The
 * private constructor reads the keyword back with the same key. Convert returns null instead of
 * parsing when the tag doesn't match.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FindUserFullAddressesRequest : ClientRequestMessage
    {
        public string Keyword { get; }

        public FindUserFullAddressesRequest(string keyword) : base(AddressBookTags.FindUserFullAddressesRequest)
        {
            Keyword = keyword;

			AddMessage(AddressBookTags.AddressKeyword, new StringElement(keyword));
        }

        private FindUserFullAddressesRequest(Message message) : base(message)
        {
            Keyword = GetElement<StringElement>(AddressBookTags.AddressKeyword).Value;
        }

        public new static FindUserFullAddressesRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FindUserFullAddressesRequest)
                return null;

            return new FindUserFullAddressesRequest(message);
        }
    }
}
