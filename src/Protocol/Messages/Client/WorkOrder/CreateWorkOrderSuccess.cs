/*
 * Parses the server's answer to a create request: the new work order's id, its integer number, the
 * appointment time and the creation time. It has no building constructor, so it is only ever read.
 * Convert returns null unless the tag is CreateWorkOrderSuccess.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// The work order the server made.
    /// </summary>
    internal class CreateWorkOrderSuccess : DictionaryMessage
    {
        public string WorkOrderId { get; }

        public int Number { get; }

        public DateTime AppointmentTime { get; }

        public DateTime CreateTime { get; }

        private CreateWorkOrderSuccess(Message message)
            : base(message)
        {
            WorkOrderId = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
            Number = GetElement<IntegerElement>(WorkOrderTags.WorkOrderNumber).Value;
            AppointmentTime = GetElement<DateTimeElement>(WorkOrderTags.AppointmentTime).Value;
            CreateTime = GetElement<DateTimeElement>(WorkOrderTags.CreateTime).Value;
        }

        public static CreateWorkOrderSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.CreateWorkOrderSuccess ? new CreateWorkOrderSuccess(message) : null;
        }
    }
}
