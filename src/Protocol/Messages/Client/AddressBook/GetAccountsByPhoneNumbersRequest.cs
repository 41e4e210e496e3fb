/*
 * Sends a batch of contact messages together with the current user's id in a request tagged
 * GetAccountsByPhoneNumbersRequest. The contacts go into one list element under Contacts and the
 * user id goes under UserAddressId. The message constructor, which is public here and used by
 * Convert, reads both back.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class GetAccountsByPhoneNumbersRequest : ClientRequestMessage
    {
        /// <summary>
        /// Rebuilt on each read by running ContactMessage.Convert over every entry. Nothing filters
        /// the results, so an entry not tagged Contact shows up as null.
        /// </summary>
        public List<ContactMessage> Contacts => new List<ContactMessage>(_contactMessages.Value.Select(ContactMessage.Convert));

        public string CurrentUserId { get; }

        private readonly ListElement _contactMessages;

        public GetAccountsByPhoneNumbersRequest(IEnumerable<ContactMessage> contactMessages, string currentUserId) : base(AddressBookTags.GetAccountsByPhoneNumbersRequest)
        {
            CurrentUserId = currentUserId;
            _contactMessages = new ListElement();
            // Contacts are appended in the order the sequence yields them.
            foreach (var c in contactMessages)
                _contactMessages.AddMessage(c);

			AddMessage(AddressBookTags.UserAddressId, new StringElement(CurrentUserId));
            AddMessage(AddressBookTags.Contacts, _contactMessages);
        }

        public GetAccountsByPhoneNumbersRequest(Message message) : base(message)
        {
            _contactMessages = GetElement<ListElement>(AddressBookTags.Contacts);
            CurrentUserId = GetElement<StringElement>(AddressBookTags.UserAddressId).Value;
        }

        public new static GetAccountsByPhoneNumbersRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetAccountsByPhoneNumbersRequest)
                return null;

            return new GetAccountsByPhoneNumbersRequest(message);
        }
    }
}
