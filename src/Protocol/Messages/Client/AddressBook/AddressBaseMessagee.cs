/*
 * Carries an address id and a name as two string elements on a tagged dictionary message. The
 * public constructor writes them from its arguments under any given tag, and the protected
 * constructor reads both back from an existing message for subclasses that share this pair.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class AddressBaseMessagee : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public AddressBaseMessagee(MessageTag tag, string id, string name)
            : base(tag)
        {
            Id = id;
            Name = name;

            AddMessage(AddressBookTags.AddressId, new StringElement(id));
            AddMessage(AddressBookTags.AddressName, new StringElement(name));
        }

        protected AddressBaseMessagee(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AddressBookTags.AddressId).Value;
            Name = GetElement<StringElement>(AddressBookTags.AddressName).Value;
        }
    }
}
