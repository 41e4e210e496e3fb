/*
 * Builds a client request under the GetUsersByOrganization tag whose only payload is the
 * organization id, stored as a string element under OrganizationId.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Asks for the doctors of an organization.
    /// </summary>
    internal class GetUsersByOrganizationRequest : ClientRequestMessage
    {
        public GetUsersByOrganizationRequest(string organizationId)
            : base(WorkOrderTags.GetUsersByOrganization)
        {
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
        }
    }
}
