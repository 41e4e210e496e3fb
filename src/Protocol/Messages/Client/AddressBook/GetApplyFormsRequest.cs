/*
 * Sends an account id and a list of contact ids in a request tagged GetApplyFormsRequest. Each
 * contact id is stored as a ContactId entry inside the list element under ContactIds. The private
 * constructor, reached through Convert, reads both back with the same keys.
 */
using Alsaren.IUS.Common.Transfer;
using System.Linq;
using System.Collections.Generic;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class GetApplyFormsRequest : ClientRequestMessage
    {
        public string AccountId { get; }

        /// <summary>
        /// On the sending side this property holds the caller's own sequence, not a copy, and the
        /// constructor enumerates that sequence once to build the list.
        /// </summary>
        public IEnumerable<string> ContactIds { get; }


        public GetApplyFormsRequest(string accountId, IEnumerable<string> contactIds) : base(AddressBookTags.GetApplyFormsRequest)
        {
            AccountId = accountId;
            ContactIds = contactIds;

            var list = new ListElement();

            foreach (var id in contactIds)
            {
                list.AddMessage(AddressBookTags.ContactId, new StringElement(id));
            }


            AddMessage(AddressBookTags.AccountId, new StringElement(AccountId));
            AddMessage(AddressBookTags.ContactIds, list);
        }

        private GetApplyFormsRequest(Message message) : base(message)
        {
            AccountId = GetElement<StringElement>(AddressBookTags.AccountId).Value;
            // On the receiving side the ids are materialised into an array in list order.
            ContactIds = GetElement<ListElement>(AddressBookTags.ContactIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();

        }

        public new static GetApplyFormsRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetApplyFormsRequest)
                return null;

            return new GetApplyFormsRequest(message);
        }
    }
}
