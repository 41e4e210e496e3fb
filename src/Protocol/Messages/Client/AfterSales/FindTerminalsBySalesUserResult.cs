/*
 * Result that gathers terminal messages in one ListElement under AfterSalesTags.Terminals. A new
 * result starts with an empty list that Add fills, while a decoded result keeps the received list.
 * EntityMessages converts the entries when read.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class FindTerminalsBySalesUserResult : DictionaryMessage
    {
        private readonly ListElement _terminals;

        public IReadOnlyList<TerminalMessage> EntityMessages
        {
            get
            {
                // Every read converts all entries again into a new list, so a caller holding a
                // returned list will not see terminals added later.
                return new List<TerminalMessage>(_terminals.Value.Select(TerminalMessage.Convert).ToList());
            }

        }

        public FindTerminalsBySalesUserResult()
            : base(AfterSalesTags.FindTerminalsResult)
        {
            _terminals = new ListElement();
            AddMessage(AfterSalesTags.Terminals, _terminals);
        }

        private FindTerminalsBySalesUserResult(Message message)
            : base(message)
        {
            _terminals = GetElement<ListElement>(AfterSalesTags.Terminals);
        }

        public void Add(TerminalMessage terminalInfoMessage)
        {
            _terminals.AddMessage(terminalInfoMessage);
        }

        public new static FindTerminalsBySalesUserResult Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindTerminalsResult ? new FindTerminalsBySalesUserResult(message) : null;
        }
    }
}
