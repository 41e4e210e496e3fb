/*
 * Client request for a group address by id, built on ClientRequestMessage rather than
 * DictionaryMessage. The id goes under GroupAddressId. Convert returns null unless the message
 * carries the GetGroupAddress tag and otherwise reads the id back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetGroupAddressRequest : ClientRequestMessage
    {
        public string AddressId { get; }

        public GetGroupAddressRequest(string addressId):base(AddressBookTags.GetGroupAddress)
        {
            AddressId = addressId;

            AddMessage(AddressBookTags.GroupAddressId,new StringElement(addressId));
        }

        private GetGroupAddressRequest(Message message):base(message)
        {
            AddressId = GetElement<StringElement>(AddressBookTags.GroupAddressId).Value;
        }

        public static GetGroupAddressRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupAddress)
            {
                return null;
            }
            return new GetGroupAddressRequest(message);
        }
    }
}
