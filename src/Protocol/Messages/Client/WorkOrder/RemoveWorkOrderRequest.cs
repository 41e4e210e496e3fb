/*
 * Request that removes one work order, sending only its id under WorkOrderId with the
 * RemoveWorkOrder tag; there is no reading side.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Deletes a work order.
    /// </summary>
    internal class RemoveWorkOrderRequest : ClientRequestMessage
    {
        public RemoveWorkOrderRequest(string workOrderId)
            : base(WorkOrderTags.RemoveWorkOrder)
        {
            AddMessage(WorkOrderTags.WorkOrderId, new StringElement(workOrderId));
        }
    }
}
