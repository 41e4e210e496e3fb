/*
 * Request to check a set of chat table ids. The ids are sent as a ListElement of StringElement
 * entries keyed ChatTags.ChatTableId and stored under ChatTags.ChatMemberIds. The reading
 * constructor fetches the same ChatMemberIds key and casts each entry to StringElement, so writer
 * and reader must agree on that key. Convert returns null unless the tag is ValidationChatTables.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    public class ValidationChatTablesRequest : DictionaryMessage
    {
        public IReadOnlyList<string> ChatTableIds { get; }
        public ValidationChatTablesRequest(IEnumerable<string> chaTableIds) : base(ChatTags.ValidationChatTables)
        {
            // ToList copies the input, keeping the ids in order, duplicates included; the list
            // element is built from this copy.
            this.ChatTableIds = chaTableIds.ToList();
            var listMessage = new ListElement();
            foreach (var criticalState in this.ChatTableIds)
            {
                listMessage.AddMessage(ChatTags.ChatTableId, new StringElement(criticalState));
            }

            this.AddMessage(ChatTags.ChatMemberIds, listMessage);
        }

        private ValidationChatTablesRequest(Message message):base(message)
        {
            // An entry that is not a StringElement makes the cast throw InvalidCastException.
            this.ChatTableIds = this.GetElement<ListElement>(ChatTags.ChatMemberIds).Value.Select(x => ((StringElement)x.Element).Value).ToList();
        } 

        public static ValidationChatTablesRequest Convert(Message message)
        {
            if (message.Tag != ChatTags.ValidationChatTables)
            {
                return null;
            }

            return new ValidationChatTablesRequest(message);
        }
    }
}
