/*
 * Returns a batch of contact messages as one list element under Contacts, in a message tagged
 * GetAccountsByPhoneNumbersResult. The first constructor appends each given contact in order. The
 * message constructor picks the list back up; Convert calls it after a tag check that returns null
 * on a mismatch.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class GetAccountsByPhoneNumbersResult : DictionaryMessage
    {
        /// <summary>
        /// Unlike the address results, this list keeps an entry that ContactMessage.Convert
        /// rejects, as a null.
        /// </summary>
        public List<ContactMessage> Contacts => new List<ContactMessage>(_contactMessages.Value.Select(ContactMessage.Convert));

        private readonly ListElement _contactMessages;

        public GetAccountsByPhoneNumbersResult(IEnumerable<ContactMessage> contactMessages) : base(AddressBookTags.GetAccountsByPhoneNumbersResult)
        {
            _contactMessages = new ListElement();
            foreach (var c in contactMessages)
                _contactMessages.AddMessage(c);

            AddMessage(AddressBookTags.Contacts, _contactMessages);
        }

        public GetAccountsByPhoneNumbersResult(Message message) : base(message)
        {
            _contactMessages = GetElement<ListElement>(AddressBookTags.Contacts);
        }

        public new static GetAccountsByPhoneNumbersResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetAccountsByPhoneNumbersResult)
                return null;

            return new GetAccountsByPhoneNumbersResult(message);
        }
    }
}
