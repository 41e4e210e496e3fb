/*
 * Request for one page of an organization's diagnosis packages, sent under GetDiagnosisPackages
 * with the organization id, page index, page size and keyword. The values are written as elements
 * only; the type has no reading side.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Loads a page of an organization's diagnosis packages.
    /// </summary>
    internal class LoadDiagnosisPackagesRequest : ClientRequestMessage
    {
        public LoadDiagnosisPackagesRequest(string organizationId, int pageIndex, int pageSize, string keyword)
            : base(WorkOrderTags.GetDiagnosisPackages)
        {
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
            AddMessage(WorkOrderTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(WorkOrderTags.PageSize, new IntegerElement(pageSize));
            AddMessage(WorkOrderTags.Keyword, new StringElement(keyword));
        }
    }
}
