/*
 * Carries a notification that pairs a user with a set of terminal entries and organization
 * entries, held as two list elements inside one dictionary message. A sender builds it empty with
 * the public constructor and fills it through the two add methods. A receiver goes through
 * Convert, which rebuilds the instance from a received message and reads both lists back by their
 * tags.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class AssignUserTerminalsNotification : DictionaryMessage
    {
        private readonly ListElement _terminalMessages;
        /// <summary>
        /// Each read converts every entry again and returns a new list, so the caller gets a
        /// snapshot that does not show entries added later.
        /// </summary>
        public IReadOnlyList<TerminalInfoMessage> TerminalMessages => new List<TerminalInfoMessage>(_terminalMessages.Value.Select(TerminalInfoMessage.Convert).ToList());

        private readonly ListElement _organizationMessages;
        public IReadOnlyList<OrganBaseInfoMessage> OrganizationMessages => new List<OrganBaseInfoMessage>(_organizationMessages.Value.Select(OrganBaseInfoMessage.Convert).ToList());

        /// <summary>
        /// The two list elements are registered under their tags here, and the add methods below
        /// append to these same field instances afterwards.
        /// </summary>
        public AssignUserTerminalsNotification() : base(AssignTerminalTags.AssignUserTerminalsNotification)
        {
            _terminalMessages = new ListElement();
            AddMessage(AssignTerminalTags.Terminals, _terminalMessages);
            _organizationMessages = new ListElement();
            AddMessage(AssignTerminalTags.OrganizationInfos, _organizationMessages);
        }

        AssignUserTerminalsNotification(Message message) : base(message)
        {
            _terminalMessages = GetElement<ListElement>(AssignTerminalTags.Terminals);
            _organizationMessages = GetElement<ListElement>(AssignTerminalTags.OrganizationInfos);
        }

        public void AddMessage(TerminalInfoMessage terminal)
        {
            _terminalMessages.AddMessage(terminal);
        }

        public void AddOrganizationMessage(OrganBaseInfoMessage organizarion)
        {
            _organizationMessages.AddMessage(organizarion);
        }

        /// <summary>
        /// Gives null rather than throwing for any other tag, so callers must check the result
        /// before use.
        /// </summary>
        public static AssignUserTerminalsNotification Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.AssignUserTerminalsNotification ? new AssignUserTerminalsNotification(message) : null;
        }
    }
}
