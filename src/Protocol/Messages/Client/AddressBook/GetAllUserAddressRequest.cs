/*
 * A request with no entries, tagged GetAllUserAddressRequest. Its private constructor reads
 * nothing, and Convert returns null unless the tag matches.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook

{
    internal class GetAllUserAddressRequest : ClientRequestMessage
    {
        public GetAllUserAddressRequest() : base(AddressBookTags.GetAllUserAddressRequest)
        {
        }

        private GetAllUserAddressRequest(Message message) : base(message)
        {
        }
		
        public new static GetAllUserAddressRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetAllUserAddressRequest)
                return null;

            return new GetAllUserAddressRequest(message);
        }
    }
}
