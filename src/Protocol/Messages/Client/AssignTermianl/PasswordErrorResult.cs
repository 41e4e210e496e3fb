/*
 * Empty result whose AssignTerminalTags.PasswordError tag alone reports a password error. Convert
 * returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    internal class PasswordErrorResult : DictionaryMessage
    {
        public PasswordErrorResult() : base(AssignTerminalTags.PasswordError)
        {
        }
        
        private PasswordErrorResult(Message message) : base(message)
        {
        }

        public static new PasswordErrorResult Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.PasswordError ? new PasswordErrorResult(message) : null;
        }
    }
}
