/*
 * Returns user addresses as one list element under Addresses in a message tagged
 * FindUserAddressesResult. Senders append entries through AddAddress onto the element registered
 * in the constructor. Receivers get that element from the private constructor via Convert, which
 * returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class FindUserAddressesResult : DictionaryMessage
    {
        /// <summary>
        /// Each read converts every entry with UserAddressMessage.Convert and drops those for which
        /// it returns null.
        /// </summary>
        public IReadOnlyList<UserAddressMessage> Addresses => new List<UserAddressMessage>(_addresses.Value.Select(UserAddressMessage.Convert)
                .Where(userAddress => userAddress != null)
                .ToList());

        private readonly ListElement _addresses = new ListElement();

        public FindUserAddressesResult() : base(AddressBookTags.FindUserAddressesResult)
        {
            AddMessage(AddressBookTags.Addresses, _addresses);
        }

        private FindUserAddressesResult(Message message) : base(message)
        {
            _addresses = GetElement<ListElement>(AddressBookTags.Addresses);
        }

        public void AddAddress(UserAddressMessage address)
        {
            _addresses.AddMessage(address);
        }

        public new static FindUserAddressesResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.FindUserAddressesResult)
                return null;

            return new FindUserAddressesResult(message);
        }
    }
}
