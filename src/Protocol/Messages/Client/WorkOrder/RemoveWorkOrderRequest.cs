using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Deletes a work order.
    /// </summary>
    internal class RemoveWorkOrderRequest : ClientRequestMessage
    {
        public string WorkOrderId { get; }

        public RemoveWorkOrderRequest(string workOrderId)
            : base(WorkOrderTags.RemoveWorkOrder)
        {
            WorkOrderId = workOrderId;
            AddMessage(WorkOrderTags.WorkOrderId, new StringElement(workOrderId));
        }

        private RemoveWorkOrderRequest(Message message)
            : base(message)
        {
            WorkOrderId = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
        }

        public static RemoveWorkOrderRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.RemoveWorkOrder ? new RemoveWorkOrderRequest(message) : null;
        }
    }
}
