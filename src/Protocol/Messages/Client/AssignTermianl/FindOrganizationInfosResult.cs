/*
 * Result listing organization base-info messages under AssignTerminalTags.OrganizationInfos. The
 * sending constructor turns the input into a list, adds each item to a ListElement and keeps that
 * same list as the property. The decoding constructor converts every list entry back into an
 * array.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    internal class FindOrganizationInfosResult : DictionaryMessage
    {
        public IReadOnlyList<OrganBaseInfoMessage> OrganizationInfos { get; }

        public FindOrganizationInfosResult(IEnumerable<OrganBaseInfoMessage> organizationInfos)
            : base(AssignTerminalTags.FindOrganizationInfosResult)
        {
            // A null input is replaced by an empty list, so the result always carries an
            // OrganizationInfos element, possibly with no entries.
            if (organizationInfos == null)
            {
                organizationInfos = new List<OrganBaseInfoMessage>();
            }

            // Materializing once means a lazy input sequence is enumerated only a single time for
            // both the element and the property.
            var organizationInfoBaseMessages = organizationInfos.ToList();

            var organizationInfosListElement = new ListElement();
            foreach (var organizationInfoBaseMessage in organizationInfoBaseMessages)
            {
                organizationInfosListElement.AddMessage(organizationInfoBaseMessage);
            }


            OrganizationInfos = organizationInfoBaseMessages;
            AddMessage(AssignTerminalTags.OrganizationInfos, organizationInfosListElement);

        }
        private FindOrganizationInfosResult(Message message) : base(message)
        {
            OrganizationInfos = GetElement<ListElement>(AssignTerminalTags.OrganizationInfos).Value.Select(OrganBaseInfoMessage.Convert).ToArray();
        }

        public static new FindOrganizationInfosResult Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.FindOrganizationInfosResult ? new FindOrganizationInfosResult(message) : null;
        }

    }
}
