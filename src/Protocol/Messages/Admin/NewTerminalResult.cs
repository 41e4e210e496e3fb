/*
 * Carries the reply to a terminal registration: the new terminal's id, sent as a string under the
 * TerminalId tag and read back from that tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class NewTerminalResult : DictionaryMessage
    {
        /// <summary>
        /// The setter changes only the property; the element added in the constructor keeps the
        /// original id.
        /// </summary>
        public string TerminalId { get; set; }

        public NewTerminalResult(string terminalId) : base(AdminTags.NewTerminalResult)
        {
            TerminalId = terminalId;
            AddMessage(AdminTags.TerminalId, new StringElement(TerminalId));
        }

        public NewTerminalResult(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(AdminTags.TerminalId).Value;
        }

        public static NewTerminalResult Convert(Message message)
        {
            return message.Tag != AdminTags.NewTerminalResult ? null : new NewTerminalResult(message);
        }
    }
}
