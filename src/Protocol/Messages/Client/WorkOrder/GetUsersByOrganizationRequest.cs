using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Asks for the doctors of an organization.
    /// </summary>
    internal class GetUsersByOrganizationRequest : ClientRequestMessage
    {
        public string OrganizationId { get; }

        public GetUsersByOrganizationRequest(string organizationId)
            : base(WorkOrderTags.GetUsersByOrganization)
        {
            OrganizationId = organizationId;
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
        }

        private GetUsersByOrganizationRequest(Message message)
            : base(message)
        {
            OrganizationId = GetElement<StringElement>(WorkOrderTags.OrganizationId).Value;
        }

        public static GetUsersByOrganizationRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.GetUsersByOrganization ? new GetUsersByOrganizationRequest(message) : null;
        }
    }
}
