/*
 * Reply to the chat table check, listing the table ids that are not available. Its layout is the
 * same as ValidationChatTablesRequest: a ListElement of ChatTableId string entries stored under
 * ChatTags.ChatMemberIds. Only the message tag, ValidationChatTablesResult, tells the two types
 * apart, and Convert checks that tag before reading.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    public class ValidationChatTablesResult : DictionaryMessage
    {
        public IReadOnlyList<string> NotAvailableChatTableIds { get; }
        public ValidationChatTablesResult(IEnumerable<string> chaTableIds) : base(ChatTags.ValidationChatTablesResult)
        {
            // The input is copied once. An empty sequence still writes an empty list element, so
            // the reader finds the key.
            this.NotAvailableChatTableIds = chaTableIds.ToList();
            var listMessage = new ListElement();
            foreach (var criticalState in this.NotAvailableChatTableIds)
            {
                listMessage.AddMessage(ChatTags.ChatTableId, new StringElement(criticalState));
            }

            this.AddMessage(ChatTags.ChatMemberIds, listMessage);
        }

        private ValidationChatTablesResult(Message message):base(message)
        {
            // Entries are cast to StringElement; an entry of any other element type throws.
            this.NotAvailableChatTableIds = this.GetElement<ListElement>(ChatTags.ChatMemberIds).Value.Select(x => ((StringElement)x.Element).Value).ToList();
        } 

        public static ValidationChatTablesResult Convert(Message message)
        {
            if (message.Tag != ChatTags.ValidationChatTablesResult)
            {
                return null;
            }

            return new ValidationChatTablesResult(message);
        }
    }
}
