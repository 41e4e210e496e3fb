/*
 * Reply pairing one user id with a list of system message ids. The constructor keeps its own copy
 * of the ids and writes each one as a StringElement tagged SystemMessageId inside a ListElement
 * under MessageIds, with the user id under UserAddressId. Convert checks the tag, and the private
 * constructor rebuilds both values from those elements.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetSystemMessagesReply :DictionaryMessage
    {

        public string UserId { get; }

        public IReadOnlyList<string> MessageIds { get; }

        public GetSystemMessagesReply(string userId, string[] messageIds) : base(AddressBookTags.GetSystemMessagesReply)
        {
            UserId = userId;
            AddMessage(AddressBookTags.UserAddressId,new StringElement(userId));

            // The List constructor copies the array, so later changes to the caller's array do not
            // show in MessageIds. A null array throws here.
            MessageIds = new List<string>(messageIds);

            var elements=new ListElement();

            foreach (var messageId in messageIds)
                elements.AddMessage(AddressBookTags.SystemMessageId,new StringElement(messageId));

            AddMessage(AddressBookTags.MessageIds,elements);

        }



        private GetSystemMessagesReply(Message message):base(message)
        {
            UserId = GetElement<StringElement>(AddressBookTags.UserAddressId).Value;
            // Each entry's Element is cast to StringElement, so a non-string entry throws
            // InvalidCastException. An empty list gives an empty MessageIds.
            MessageIds=new List<string>(GetElement<ListElement>(AddressBookTags.MessageIds).Value.Select(x => ((StringElement) x.Element).Value).ToArray());
        }



        public new static GetSystemMessagesReply Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetSystemMessagesReply)
            {
                return null;
            }
            return new GetSystemMessagesReply(message);
        }
    }
}
