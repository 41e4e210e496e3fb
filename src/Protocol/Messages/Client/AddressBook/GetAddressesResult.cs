/*
 * Returns a mixed list of user, group and full-name user addresses as one list element under
 * Addresses, in a message tagged GetAddressesResult. Senders append entries through AddAddress
 * onto the element that the constructor registered. Receivers get that element through Convert and
 * the private constructor, and the Addresses property turns the entries back into typed messages.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class GetAddressesResult : DictionaryMessage
    {
        public IReadOnlyList<AddressBaseMessagee> Addresses
        {
            get
            {
                var addresses = new List<AddressBaseMessagee>();
                // Each entry is offered to all three converters in turn and is added once for
                // every converter that accepts it. An entry that none accepts is dropped, and list
                // order is kept.
                foreach (var msg in _addresses.Value)
                {
                    var userAddress = UserAddressMessage.Convert(msg);
                    if (userAddress != null)
                        addresses.Add(userAddress);
                    var groupAddress = GroupAddressMessage.Convert(msg);
                    if (groupAddress != null)
                        addresses.Add(groupAddress);
                    var userAddressWithFullName = UserAddressWithFullNameMessage.Convert(msg);
                    if (userAddressWithFullName != null)
                        addresses.Add(userAddressWithFullName);
                }
                return new List<AddressBaseMessagee>(addresses);
            }
        }

        private readonly ListElement _addresses = new ListElement();

        public GetAddressesResult() : base(AddressBookTags.GetAddressesResult)
        {
            AddMessage(AddressBookTags.Addresses, _addresses);
        }

        public void AddAddress(AddressBaseMessagee address)
        {
            _addresses.AddMessage(address);
        }

        private GetAddressesResult(Message message) : base(message)
        {
            _addresses = GetElement<ListElement>(AddressBookTags.Addresses);
        }

        public new static GetAddressesResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetAddressesResult)
                return null;

            return new GetAddressesResult(message);
        }
    }
}
