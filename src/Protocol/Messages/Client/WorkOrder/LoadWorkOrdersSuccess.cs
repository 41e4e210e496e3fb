/*
 * Reply with a page of work orders and a LastUpdateDateTime from the server. Each entry of the
 * WorkOrders list goes through WorkOrderMessage.Convert, so the list keeps the entries' order and
 * holds null for any entry not tagged WorkOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// A page of work orders and the time the server read them.
    /// </summary>
    internal class LoadWorkOrdersSuccess : DictionaryMessage
    {
        public IReadOnlyList<WorkOrderMessage> WorkOrders { get; }

        public DateTime LastUpdateDateTime { get; }

        private LoadWorkOrdersSuccess(Message message)
            : base(message)
        {
            WorkOrders = GetElement<ListElement>(WorkOrderTags.WorkOrders).Value.Select(WorkOrderMessage.Convert).ToList();
            LastUpdateDateTime = GetElement<DateTimeElement>(WorkOrderTags.LastUpdateDateTime).Value;
        }

        public static LoadWorkOrdersSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.LoadWorkOrdersSuccess ? new LoadWorkOrdersSuccess(message) : null;
        }
    }
}
