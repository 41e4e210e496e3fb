/*
 * Request for one user's address detail by id. The id is written and read under AddressId, not
 * UserAddressId as GetUserAddressRequest uses. Convert returns null for any message not tagged
 * GetUserAddressDetail.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetUserAddressDetailRequest:ClientRequestMessage
    {
        public string AddressId { get; }

        public GetUserAddressDetailRequest(string addressId) : base(AddressBookTags.GetUserAddressDetail)
        {
            AddressId = addressId;
            AddMessage(AddressBookTags.AddressId,new StringElement(addressId));
        }

        private GetUserAddressDetailRequest(Message message) : base(message)
        {
            AddressId = GetElement<StringElement>(AddressBookTags.AddressId).Value;
        }

        public new static GetUserAddressDetailRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetUserAddressDetail)
            {
                return null;
            }
            return new GetUserAddressDetailRequest(message);
        }
    }
}
