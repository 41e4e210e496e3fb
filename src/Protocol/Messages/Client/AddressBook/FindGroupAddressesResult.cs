/*
 * Collects group addresses into one list element stored under Addresses in a message tagged
 * FindGroupAddressesResult. A sender starts with an empty list and appends entries through
 * AddAddress. A receiver gets the stored list through Convert and the private constructor.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FindGroupAddressesResult : DictionaryMessage
    {
        /// <summary>
        /// Rebuilt on each read. Every entry is passed to GroupAddressMessage.Convert, and entries
        /// it rejects with null are dropped, so the count can be smaller than the stored list.
        /// </summary>
        public IReadOnlyList<GroupAddressMessage> Addresses => new List<GroupAddressMessage>(_addresses.Value.Select(GroupAddressMessage.Convert)
                .Where(groupAddress => groupAddress != null)
                .ToList());

        private readonly ListElement _addresses = new ListElement();


        public FindGroupAddressesResult() : base(AddressBookTags.FindGroupAddressesResult)
        {
            AddMessage(AddressBookTags.Addresses, _addresses);
        }

        private FindGroupAddressesResult(Message message) : base(message)
        {
            _addresses = GetElement<ListElement>(AddressBookTags.Addresses);
        }

        /// <summary>
        /// Appends to the list element that the constructor registered under Addresses.
        /// </summary>
        public void AddAddress(GroupAddressMessage address)
        {
            _addresses.AddMessage(address);
        }

        public new static FindGroupAddressesResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FindGroupAddressesResult)
                return null;

            return new FindGroupAddressesResult(message);
        }
    }
}
