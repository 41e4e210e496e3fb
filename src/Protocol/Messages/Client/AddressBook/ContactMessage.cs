/*
 * Wraps one address-book contact as a dictionary message tagged Contact, holding an id, a list of
 * phone strings, a nested user-address message and a friend flag. The public constructor writes
 * these entries for sending, and the private constructor reads the same keys back from a received
 * message. Convert reaches the private constructor only after checking the tag.
 */
using Alsaren.IUS.Common.Transfer;
using System.Linq;
using System.Collections.Generic;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ContactMessage : DictionaryMessage
    {
        public string ContactId { get; }

        /// <summary>
        /// Rebuilt on every read from the phone list element. Each entry is cast to StringElement,
        /// so an entry of any other element type throws InvalidCastException.
        /// </summary>
        public List<string> Phones => _phones.Value.Select(m => ((StringElement)m.Element).Value).ToList();

        private readonly ListElement _phones;

        public UserAddressMessage UserAddress { get; }

        public bool IsFriend { get; }

        public ContactMessage(string contactId, IEnumerable<string> phones, UserAddressMessage userAddressMessage, bool isFriend = false) : base(AddressBookTags.Contact)
        {
            ContactId = contactId;
            _phones = new ListElement();
            IsFriend = isFriend;
            foreach (var p in phones)
                _phones.AddMessage(AddressBookTags.UserPhone, new StringElement(p));
            UserAddress = userAddressMessage;

            AddMessage(AddressBookTags.ContactId, new StringElement(ContactId));
            AddMessage(AddressBookTags.UserPhones, _phones);
            AddMessage(AddressBookTags.IsFriend, new BoolElement(isFriend));
            // This uses the one-argument overload, while the reading constructor looks the entry
            // up under AddressBookTags.UserAddress.
            AddMessage(UserAddress);
        }

        private ContactMessage(Message message) : base(message)
        {
            _phones = GetElement<ListElement>(AddressBookTags.UserPhones);
            ContactId = GetElement<StringElement>(AddressBookTags.ContactId).Value;
            var userAddressMsg = GetMessage(AddressBookTags.UserAddress);
            UserAddress = UserAddressMessage.Convert(userAddressMsg);
            IsFriend = GetElement<BoolElement>(AddressBookTags.IsFriend).Value;
        }

        public static ContactMessage Convert(Message message)
        {
            if (message.Tag != AddressBookTags.Contact)
                return null;

            return new ContactMessage(message);
        }
    }
}
