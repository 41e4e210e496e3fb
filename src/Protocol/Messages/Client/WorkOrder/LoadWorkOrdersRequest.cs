/*
 * Request for a page of work orders, sent under LoadWorkOrders. The filter is nested only when
 * given; with null, no filter entry is sent at all. Paging, keyword and the loadAll flag are
 * always written.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Loads a page of the work orders the filter selects.
    /// </summary>
    internal class LoadWorkOrdersRequest : ClientRequestMessage
    {
        public LoadWorkOrdersRequest(WorkOrderFilterMessage filter, int pageIndex, int pageSize, string keyword, bool loadAll)
            : base(WorkOrderTags.LoadWorkOrders)
        {
            if (filter != null)
            {
                AddMessage(filter);
            }
            AddMessage(WorkOrderTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(WorkOrderTags.PageSize, new IntegerElement(pageSize));
            AddMessage(WorkOrderTags.Keyword, new StringElement(keyword));
            AddMessage(WorkOrderTags.LoadAll, new BoolElement(loadAll));
        }
    }
}
