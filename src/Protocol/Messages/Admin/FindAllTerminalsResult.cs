/*
 * Holds the reply that lists terminals as a list element under the Terminals entry of a
 * FindAllTerminalsResult message. The parameterless constructor starts an empty list for Add. The
 * message constructor, reached directly or through Convert, binds to the list already present in a
 * received message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllTerminalsResult : DictionaryMessage
    {
        private readonly ListElement _terminalMessages;

        public IReadOnlyList<TerminalMessage> TerminalMessages
        {
            get
            {
                // The conversion runs on every access and returns a new list each time, so changes
                // to it are not written back.
                return new List<TerminalMessage>(_terminalMessages.Value.Select(TerminalMessage.Convert).ToList());
            }
        }

        public FindAllTerminalsResult()
            : base(AdminTags.FindAllTerminalsResult)
        {
            _terminalMessages = new ListElement();
            AddMessage(AdminTags.Terminals, _terminalMessages);
        }

        public FindAllTerminalsResult(Message message)
            : base(message)
        {
            _terminalMessages = GetElement<ListElement>(AdminTags.Terminals);
        }

        public void Add(TerminalMessage terminal)
        {
            _terminalMessages.AddMessage(terminal);
        }

        public static FindAllTerminalsResult Convert(Message message)
        {
            // Returns null instead of throwing when the tag differs.
            return message.Tag != AdminTags.FindAllTerminalsResult ? null : new FindAllTerminalsResult(message);
        }
    }
}
