/*
 * Builds and parses a client request listing organization ids to remove, each sent as an
 * OrganizationId entry inside the OrganizationIds list element.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveOrganizationRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public RemoveOrganizationRequest(string[] organizationIds) : base(AdminTags.RemoveOrganization)
        {
            Ids = new List<string>(organizationIds);
            var idList = new ListElement();
            foreach (var organizationId in organizationIds)
            {
                idList.AddMessage(AdminTags.OrganizationId, new StringElement(organizationId));
            }
            AddMessage(AdminTags.OrganizationIds, idList);
        }

        RemoveOrganizationRequest(Message message) : base(message)
        {
            // Rebuilds the ids in list order by casting each entry's element to StringElement; an
            // entry of another element type throws InvalidCastException.
            Ids = new List<string>(GetElement<ListElement>(AdminTags.OrganizationIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static RemoveOrganizationRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveOrganization)
                return null;
            return new RemoveOrganizationRequest(message);
        }
    }
}
