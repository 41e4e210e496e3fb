/*
 * Client request for one user address by id. The id is written and read under UserAddressId.
 * Convert returns null unless the message carries the GetUserAddress tag and otherwise rebuilds
 * the request from it.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetUserAddressRequest : ClientRequestMessage
    {
        public string AddressId { get; }

        public GetUserAddressRequest(string addressId) : base(AddressBookTags.GetUserAddress)
        {
            AddressId = addressId;

            AddMessage(AddressBookTags.UserAddressId,new StringElement(addressId));
        }

        private GetUserAddressRequest(Message message):base(message)
        {
            AddressId = GetElement<StringElement>(AddressBookTags.UserAddressId).Value;
        }

        public static GetUserAddressRequest Convert(Message message)
        {
            if (message.Tag!= AddressBookTags.GetUserAddress)
            {
                return null;
            }
            return new GetUserAddressRequest(message);
        }
    }
}
