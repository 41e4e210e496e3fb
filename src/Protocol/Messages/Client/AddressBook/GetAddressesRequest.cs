/*
 * Neither constructor adds entries, so the tag GetAddresses is the message's whole content.
 * Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class GetAddressesRequest : DictionaryMessage
    {
        public GetAddressesRequest() : base(AddressBookTags.GetAddresses)
        {
        }

        private GetAddressesRequest(Message message) : base(message)
        {

        }

        public new static GetAddressesRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetAddresses)
                return null;

            return new GetAddressesRequest(message);
        }
    }
}
