/*
 * Request for a group's full detail by id. The id is written and read under GroupAddressId, the
 * same element tag the other group requests use. Convert returns null for any message not tagged
 * GetGroupFullDetailRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetGroupFullDetailRequest : ClientRequestMessage
    {
        public string AddressId { get; }

        public GetGroupFullDetailRequest(string addressId) : base(AddressBookTags.GetGroupFullDetailRequest)
        {
            AddressId = addressId;
            AddMessage(AddressBookTags.GroupAddressId, new StringElement(addressId));
        }

        private GetGroupFullDetailRequest(Message message):base(message)
        {
            AddressId = GetElement<StringElement>(AddressBookTags.GroupAddressId).Value;
        }

        public static GetGroupFullDetailRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupFullDetailRequest)
            {
                return null;
            }
            return new GetGroupFullDetailRequest(message);
        }
    }
}
