/*
 * Carries a terminal message plus an IsAdd flag stored as a BoolElement. The sending constructor
 * adds the terminal as a nested message and the flag under its own tag. The decoding constructor
 * reads both back, and Convert returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    /// <summary>
    /// 主端绑定的设备信息被修改
    /// </summary>
    internal class TerminalChangeNotification : DictionaryMessage
    {
        public TerminalMessage Terminal { get; }

        public bool IsAdd { get; }

        public TerminalChangeNotification(TerminalMessage terminal,bool isAdd)
            : base(AssignTerminalTags.TerminalChangeNotification)
        {
            Terminal = terminal;
            AddMessage(Terminal);

            IsAdd = isAdd;
            AddMessage(AssignTerminalTags.IsAdd, new BoolElement(IsAdd));
            
        }

        private TerminalChangeNotification(Message message)
            : base(message)
        {
            // The nested terminal is looked up by AssignTerminalTags.TerminalMessage, so the
            // message added without an explicit key must end up under that tag.
            Terminal = TerminalMessage.Convert(GetMessage(AssignTerminalTags.TerminalMessage));
            IsAdd = GetElement<BoolElement>(AssignTerminalTags.IsAdd).Value;
        }

        public static new TerminalChangeNotification Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.TerminalChangeNotification ? new TerminalChangeNotification(message) : null;
        }
    }
}
