/*
 * Request that names one group address by id. The public constructor stores the id and writes it
 * under GroupAddressId. Convert rebuilds the request from a message tagged GetGroupAddressDetail
 * and returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class GetGroupAddressDetailRequest:DictionaryMessage
    {
        public string AddressId { get; }
        public GetGroupAddressDetailRequest(string addressId) : base(AddressBookTags.GetGroupAddressDetail)
        {
            AddressId = addressId;
            AddMessage(AddressBookTags.GroupAddressId,new StringElement(addressId));
        }

        private GetGroupAddressDetailRequest(Message message) : base(message)
        {
            // Reads back the same tag the public constructor writes, so both sides must keep using
            // GroupAddressId.
            AddressId = GetElement<StringElement>(AddressBookTags.GroupAddressId).Value;
        }

        public static GetGroupAddressDetailRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupAddressDetail)
            {
                return null;
            }
            return new GetGroupAddressDetailRequest(message);
        }
    }
}
