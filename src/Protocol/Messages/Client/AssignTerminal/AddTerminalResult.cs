/*
 * Response to adding a device to an account, holding the new terminal id and the organization id.
 * The public constructor writes both values under TerminalId and OrganizationId. The private
 * constructor reads them back and is reached only through Convert, which returns null unless the
 * tag is AddTerminalResult.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal
{
    // 添加设备到医院账户响应消息
    internal class AddTerminalResult : DictionaryMessage
    {
        public string TermianlId { get; } 
        public string OrganizationId { get; }

        public AddTerminalResult(string terminalId, string organizationId) : base(AssignTerminalTags.AddTerminalResult)
        {
            this.TermianlId = terminalId;
            base.AddMessage(AssignTerminalTags.TerminalId, new StringElement(terminalId));
            this.OrganizationId = organizationId;
            base.AddMessage(AssignTerminalTags.OrganizationId, new StringElement(organizationId));
        }

        /// <summary>
        /// Private, so code outside this class must go through Convert and its tag check.
        /// </summary>
        private AddTerminalResult(Message message):base(message)
        {
            this.TermianlId = this.GetElement<StringElement>(AssignTerminalTags.TerminalId).Value;
            this.OrganizationId = this.GetElement<StringElement>(AssignTerminalTags.OrganizationId).Value;
        }

        public static AddTerminalResult Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.AddTerminalResult)
            {
                return null;
            }
            return new AddTerminalResult(message);
        }
    }
}
