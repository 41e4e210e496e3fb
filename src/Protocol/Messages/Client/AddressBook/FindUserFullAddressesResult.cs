/*
 * Holds user addresses with full names in a list element under Addresses, in a message tagged
 * FindUserFullAddressesResult. The sending side fills the list through AddAddress. The receiving
 * side reads it back through Convert and the private constructor.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FindUserFullAddressesResult : DictionaryMessage
    {
        /// <summary>
        /// Recomputed on each access through UserAddressWithFullNameMessage.Convert, and entries
        /// that converter rejects with null are left out. For example, if three entries are stored
        /// and one is rejected, two come back.
        /// </summary>
        public IReadOnlyList<UserAddressWithFullNameMessage> Addresses => new List<UserAddressWithFullNameMessage>(_addresses.Value.Select(UserAddressWithFullNameMessage.Convert)
                .Where(userAddress => userAddress != null)
                .ToList());

        private readonly ListElement _addresses = new ListElement();

        public FindUserFullAddressesResult() : base(AddressBookTags.FindUserFullAddressesResult)
        {
            AddMessage(AddressBookTags.Addresses, _addresses);
        }

        private FindUserFullAddressesResult(Message message) : base(message)
        {
            _addresses = GetElement<ListElement>(AddressBookTags.Addresses);
        }

        /// <summary>
        /// Appends to the element registered under Addresses in the constructor.
        /// </summary>
        public void AddAddress(UserAddressWithFullNameMessage address)
        {
            _addresses.AddMessage(address);
        }

        public new static FindUserFullAddressesResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FindUserFullAddressesResult)
                return null;

            return new FindUserFullAddressesResult(message);
        }
    }
}
