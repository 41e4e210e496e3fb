using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// The work order was changed.
    /// </summary>
    internal class ModifyWorkOrderSuccess : DictionaryMessage
    {
        public string WorkOrderId { get; }

        public ModifyWorkOrderSuccess(string workOrderId)
            : base(WorkOrderTags.UpdateWorkOrderSuccess)
        {
            WorkOrderId = workOrderId;
            AddMessage(WorkOrderTags.WorkOrderId, new StringElement(workOrderId));
        }

        private ModifyWorkOrderSuccess(Message message)
            : base(message)
        {
            WorkOrderId = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
        }

        public static ModifyWorkOrderSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.UpdateWorkOrderSuccess ? new ModifyWorkOrderSuccess(message) : null;
        }
    }
}
