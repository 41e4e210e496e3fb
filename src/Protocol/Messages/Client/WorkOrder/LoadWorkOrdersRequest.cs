using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Loads a page of the work orders the filter selects.
    /// </summary>
    internal class LoadWorkOrdersRequest : ClientRequestMessage
    {
        public WorkOrderFilterMessage Filter { get; }

        public int PageIndex { get; }

        public int PageSize { get; }

        public string Keyword { get; }

        public bool LoadAll { get; }

        public LoadWorkOrdersRequest(WorkOrderFilterMessage filter, int pageIndex, int pageSize, string keyword, bool loadAll)
            : base(WorkOrderTags.LoadWorkOrders)
        {
            Filter = filter;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            LoadAll = loadAll;
            if (filter != null)
            {
                AddMessage(filter);
            }
            AddMessage(WorkOrderTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(WorkOrderTags.PageSize, new IntegerElement(pageSize));
            AddMessage(WorkOrderTags.Keyword, new StringElement(keyword));
            AddMessage(WorkOrderTags.LoadAll, new BoolElement(loadAll));
        }

        private LoadWorkOrdersRequest(Message message)
            : base(message)
        {
            if (HasTag(WorkOrderTags.WorkOrderFilter))
            {
                Filter = WorkOrderFilterMessage.Convert(GetMessage(WorkOrderTags.WorkOrderFilter));
            }
            PageIndex = GetElement<IntegerElement>(WorkOrderTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(WorkOrderTags.PageSize).Value;
            Keyword = GetElement<StringElement>(WorkOrderTags.Keyword).Value;
            LoadAll = GetElement<BoolElement>(WorkOrderTags.LoadAll).Value;
        }

        public static LoadWorkOrdersRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.LoadWorkOrders ? new LoadWorkOrdersRequest(message) : null;
        }
    }
}
