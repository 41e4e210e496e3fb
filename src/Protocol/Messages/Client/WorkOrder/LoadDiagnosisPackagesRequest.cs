using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Loads a page of an organization's diagnosis packages.
    /// </summary>
    internal class LoadDiagnosisPackagesRequest : ClientRequestMessage
    {
        public string OrganizationId { get; }

        public int PageIndex { get; }

        public int PageSize { get; }

        public string Keyword { get; }

        public LoadDiagnosisPackagesRequest(string organizationId, int pageIndex, int pageSize, string keyword)
            : base(WorkOrderTags.GetDiagnosisPackages)
        {
            OrganizationId = organizationId;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
            AddMessage(WorkOrderTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(WorkOrderTags.PageSize, new IntegerElement(pageSize));
            AddMessage(WorkOrderTags.Keyword, new StringElement(keyword));
        }

        private LoadDiagnosisPackagesRequest(Message message)
            : base(message)
        {
            OrganizationId = GetElement<StringElement>(WorkOrderTags.OrganizationId).Value;
            PageIndex = GetElement<IntegerElement>(WorkOrderTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(WorkOrderTags.PageSize).Value;
            Keyword = GetElement<StringElement>(WorkOrderTags.Keyword).Value;
        }

        public static LoadDiagnosisPackagesRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.GetDiagnosisPackages ? new LoadDiagnosisPackagesRequest(message) : null;
        }
    }
}
