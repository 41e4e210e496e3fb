/*
 * Request that removes one terminal from a user's sub-account, carried as two string elements,
 * AccountId and TerminalId. Building and reading use the same pair of keys, so a message made by
 * the public constructor converts back to equal values.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal
{
    // 从用户小号（account)删除一个终端
    internal class DeleteUserTerminalRequest : ClientRequestMessage
    {
        public string AccountId { get; }
        public string TerminalId { get; }

        public DeleteUserTerminalRequest(string accountId, string terminalId) : base(AssignTerminalTags.DeleteUserTerminalRequest)
        {
            this.AccountId = accountId;
            base.AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));
            this.TerminalId = terminalId;
            base.AddMessage(AssignTerminalTags.TerminalId, new StringElement(terminalId));
        }

        private DeleteUserTerminalRequest(Message message)
            : base(message)
        {
            this.AccountId = base.GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
            this.TerminalId = base.GetElement<StringElement>(AssignTerminalTags.TerminalId).Value;
        }

        /// <summary>
        /// A null result means the message is of some other kind; no element is read in that case.
        /// </summary>
        public static DeleteUserTerminalRequest Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.DeleteUserTerminalRequest)
            {
                return null;
            }
            return new DeleteUserTerminalRequest(message);
        }
    }
}
