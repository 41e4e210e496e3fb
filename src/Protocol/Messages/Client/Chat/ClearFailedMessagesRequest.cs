/*
 * Asks to clear failed messages for a member. It carries a member id, an integer session source
 * and a list of message ids; each id is a string element under MessageId inside a list under
 * MessageIds. The scalars are stored as properties, while MessageIds is decoded from the list
 * element on every read.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    using System.Collections.Generic;
    using System.Linq;

    using Alsaren.IUS.Common.Transfer;

	internal class ClearFailedMessagesRequest : ClientRequestMessage
    {
        private readonly ListElement _messageIdsElement;

        public string MemberId { get; }

        public int SessionSource { get; }

        public IReadOnlyList<string> MessageIds
        {
            // Casts each entry's element to StringElement, so an entry holding another element
            // type throws InvalidCastException. A fresh list is returned on each call.
            get { return _messageIdsElement.Value.Select(x => ((StringElement) x.Element).Value).ToList(); }
        }

        public ClearFailedMessagesRequest(string memberId, int sessionSource, IEnumerable<string> messageIds) : base(ChatTags.ClearFailedMessagesRequest)
        {
            MemberId = memberId;
            SessionSource = sessionSource;

            AddMessage(ChatTags.ChatMemberId, new StringElement(memberId));
            AddMessage(ChatTags.SessionSource, new IntegerElement(sessionSource));

            _messageIdsElement = new ListElement();
            // Ids are written in the order given. An empty sequence still sends an empty
            // MessageIds list.
            foreach (var messageId in messageIds)
            {
                _messageIdsElement.AddMessage(ChatTags.MessageId, new StringElement(messageId));
            }
            AddMessage(ChatTags.MessageIds, _messageIdsElement);
        }

        private ClearFailedMessagesRequest(Message message) : base(message)
        {
            MemberId = GetElement<StringElement>(ChatTags.ChatMemberId).Value;
            SessionSource = GetElement<IntegerElement>(ChatTags.SessionSource).Value;
            // Keeps the list element as received; the ids are decoded only when MessageIds is
            // read.
            _messageIdsElement = GetElement<ListElement>(ChatTags.MessageIds);
        }

        public static ClearFailedMessagesRequest Convert(Message message)
        {
            if (message.Tag != ChatTags.ClearFailedMessagesRequest)
            {
                return null;
            }

            return new ClearFailedMessagesRequest(message);
        }
    }
}
