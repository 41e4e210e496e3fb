/*
 * Carries a request to add a device to a hospital account. The request holds five values: the
 * terminal name, model and password, the organization name and a live flag. The first constructor
 * stores each value in a property and also writes it as an element under its AssignTerminalTags
 * key, so the properties and the message content match. The second constructor rebuilds the
 * properties from a received Message by reading the same keys back. Convert sends a message to
 * that constructor only when its tag is AddTerminalAccountRequest.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    // 添加设备到医院账户
    public class AddTerminalAccountRequest : ClientRequestMessage
    {
        public string TerminalName { get; }
        public string TerminalModel { get; }
        public string TerminalPassword { get; }
        public string OrganizationName { get; }
        public bool IsLive { get; }

        /// <summary>
        /// Four values go out as StringElement and IsLive as BoolElement; the reading constructor
        /// asks GetElement for the same element types under the same keys.
        /// </summary>
        public AddTerminalAccountRequest(string terminalName, string terminalModel, string terminalPassword, string organizationName, bool isLive) : base (AssignTerminalTags.AddTerminalAccountRequest)
        {
            this.TerminalName = terminalName;
            this.TerminalModel = terminalModel;
            this.TerminalPassword = terminalPassword;
            this.OrganizationName = organizationName;
            this.IsLive = isLive;
            this.AddMessage(AssignTerminalTags.TerminalName, new StringElement(terminalName));
            this.AddMessage(AssignTerminalTags.TerminalModel, new StringElement(terminalModel));
            this.AddMessage(AssignTerminalTags.TerminalPassword, new StringElement(terminalPassword));
            this.AddMessage(AssignTerminalTags.OrganizationName, new StringElement(organizationName));
            this.AddMessage(AssignTerminalTags.IsLive, new BoolElement(isLive));
        }

        /// <summary>
        /// Expects every one of the five keys written by the first constructor to be present in the
        /// received message.
        /// </summary>
        public AddTerminalAccountRequest(Message message):base(message)
        {
            this.TerminalName = base.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
            this.TerminalModel = base.GetElement<StringElement>(AssignTerminalTags.TerminalModel).Value;
            this.TerminalPassword = base.GetElement<StringElement>(AssignTerminalTags.TerminalPassword).Value;
            this.OrganizationName = base.GetElement<StringElement>(AssignTerminalTags.OrganizationName).Value;
            this.IsLive = base.GetElement<BoolElement>(AssignTerminalTags.IsLive).Value;
        }

        /// <summary>
        /// Returns null instead of building an object when the tag differs, and no element is read
        /// in that case.
        /// </summary>
        public static AddTerminalAccountRequest Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.AddTerminalAccountRequest)
            {
                return null;
            }
            return new AddTerminalAccountRequest(message);
        }
    }
}
