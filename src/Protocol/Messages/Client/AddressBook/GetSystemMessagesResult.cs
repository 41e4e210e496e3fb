/*
 * Reply holding a list of SystemMessage entries. The parameterless constructor registers an empty
 * ListElement under SystemMessages, and Add appends entries to it one at a time. Convert checks
 * the tag, and the message constructor picks up the existing list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetSystemMessagesResult : DictionaryMessage
    {
        readonly ListElement _systemMessages;

        /// <summary>
        /// Every read converts each stored entry through SystemMessage.Convert and wraps the result
        /// in a new list, so callers get a fresh snapshot each time.
        /// </summary>
        public IReadOnlyList<SystemMessage> SystemMessages => new List<SystemMessage>(_systemMessages.Value.Select(SystemMessage.Convert).ToList());

        public GetSystemMessagesResult() : base(AddressBookTags.GetSystemMessagesResult)
        {
            _systemMessages=new ListElement();

            AddMessage(AddressBookTags.SystemMessages,_systemMessages);
        }

        GetSystemMessagesResult(Message message):base(message)
        {
            _systemMessages = GetElement<ListElement>(AddressBookTags.SystemMessages);
        }

        /// <summary>
        /// Adds to the same ListElement the constructor registered, not to a separate collection.
        /// </summary>
        public void Add(SystemMessage entityMessage)
        {
            _systemMessages.AddMessage(entityMessage);
        }

        public new static GetSystemMessagesResult Convert(Message message)
        {
            if (message.Tag!=AddressBookTags.GetSystemMessagesResult)
            {
                return null;
            }
            return new GetSystemMessagesResult(message);
        }
    }
}
