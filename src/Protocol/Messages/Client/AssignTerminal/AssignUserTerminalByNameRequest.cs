/*
 * Request that assigns a device to a user's sub-account, naming the device by its name and
 * password rather than by an id. The three strings travel as elements under AccountId,
 * TerminalName and TerminalPassword; each one is set on its property and written to the message in
 * the same step. Reading goes the other way through the private constructor, which Convert calls
 * only for the AssignUserTerminalByNameRequest tag; for any other tag Convert returns null.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal
{
    //用户分配此,小号（Account)下的设备 根据设备名称
    internal class AssignUserTerminalByNameRequest : ClientRequestMessage
    {
        public string AccountId { get; }
        public string TerminalName { get; }
        public string TerminalPassword { get; }

        public AssignUserTerminalByNameRequest(string accountId, string terminalName, string termianlPassword) : base(AssignTerminalTags.AssignUserTerminalByNameRequest)
        {
            this.AccountId = accountId;
            base.AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));
            this.TerminalName = terminalName;
            base.AddMessage(AssignTerminalTags.TerminalName, new StringElement(terminalName));
            this.TerminalPassword = termianlPassword;
            base.AddMessage(AssignTerminalTags.TerminalPassword, new StringElement(termianlPassword));
        }

        /// <summary>
        /// Expects the three keys written by the public constructor; it is private, so only the
        /// tag-checked Convert can create it.
        /// </summary>
        private AssignUserTerminalByNameRequest(Message message)
            : base(message)
        {
            this.AccountId = base.GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
            this.TerminalName = base.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
            this.TerminalPassword = base.GetElement<StringElement>(AssignTerminalTags.TerminalPassword).Value;
        }

        public static AssignUserTerminalByNameRequest Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.AssignUserTerminalByNameRequest)
            {
                return null;
            }
            return new AssignUserTerminalByNameRequest(message);
        }
    }
}
