/*
 * Carries a list of contact ids in an address-book reply. The public constructor wraps each id as
 * a StringElement tagged ContactId and puts all of them in one ListElement stored under
 * ContactIds. Convert checks the tag and hands the message to the private constructor, which reads
 * that list back into an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class GetApplyFormsResult:DictionaryMessage
    {
        public IEnumerable<string> ContactIds { get;}
        public GetApplyFormsResult(IEnumerable<string> contactIds) : base(AddressBookTags.GetApplyFormsResult)
        {
            var elements=new ListElement();
            foreach (var id in contactIds)
            {
                elements.AddMessage(AddressBookTags.ContactId,new StringElement(id));
            }
            AddMessage(AddressBookTags.ContactIds,elements);
        }

        private GetApplyFormsResult(Message message):base(message)
        {
            // Each list entry's Element is cast to StringElement, so an entry of any other element
            // type throws InvalidCastException instead of being skipped.
            ContactIds = GetElement<ListElement>(AddressBookTags.ContactIds).Value.Select(x => ((StringElement) x.Element).Value).ToArray();
        }

        public static GetApplyFormsResult Convert(Message message)
        {
            // A message with any other tag gives null, not an exception, so callers must check the
            // result.
            if (message.Tag != AddressBookTags.GetApplyFormsResult)
            {
                return null;
            }
            return new GetApplyFormsResult(message);
        }
    }
}
