/*
 * Reply that the update went through. It carries no fields, so its meaning is its tag alone, and
 * Convert returns null unless that tag is UpdateWorkOrderSuccess.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// The work order was changed.
    /// </summary>
    internal class ModifyWorkOrderSuccess : DictionaryMessage
    {
        private ModifyWorkOrderSuccess(Message message)
            : base(message)
        {
        }

        public static ModifyWorkOrderSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.UpdateWorkOrderSuccess ? new ModifyWorkOrderSuccess(message) : null;
        }
    }
}
