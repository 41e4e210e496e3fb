/*
 * Builds the filter that is nested in a load request. It writes the time range, patient name,
 * patient id and source name as single elements, then four lists of sources, states, organization
 * ids and terminal ids. Each list item is written as its own tagged element, with enums sent as
 * their integer values. Convert wraps a received message of this tag without copying any field
 * into properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Which work orders to load: time range, patient, source and state, organizations and terminals.
    /// </summary>
    internal class WorkOrderFilterMessage : DictionaryMessage
    {
        public WorkOrderFilterMessage(DateTime startTime, DateTime endTime, string patientName, string patientId, string sourceName, IEnumerable<WorkOrderSource> workOrderSources, IEnumerable<WorkOrderState> workOrderStates, IEnumerable<string> organizationIds, IEnumerable<string> terminalIds)
            : base(WorkOrderTags.WorkOrderFilter)
        {
            AddMessage(WorkOrderTags.StartTime, new DateTimeElement(startTime));
            AddMessage(WorkOrderTags.EndTime, new DateTimeElement(endTime));
            AddMessage(WorkOrderTags.PatientName, new StringElement(patientName));
            AddMessage(WorkOrderTags.PatientId, new StringElement(patientId));
            AddMessage(WorkOrderTags.SourceName, new StringElement(sourceName));
            // All four lists are written even when empty. A null sequence for any of them throws
            // when its loop starts, after the earlier elements have already been added.
            var workOrderSourcesElement = new ListElement();
            foreach (var item in workOrderSources)
            {
                // Given two sources, the list holds two WorkOrderSource entries, each the integer
                // value of one source, in input order.
                workOrderSourcesElement.AddMessage(WorkOrderTags.WorkOrderSource, new IntegerElement((int)item));
            }
            AddMessage(WorkOrderTags.WorkOrderSources, workOrderSourcesElement);
            var workOrderStatesElement = new ListElement();
            foreach (var item in workOrderStates)
            {
                workOrderStatesElement.AddMessage(WorkOrderTags.WorkOrderState, new IntegerElement((int)item));
            }
            AddMessage(WorkOrderTags.WorkOrderStates, workOrderStatesElement);
            var organizationIdsElement = new ListElement();
            foreach (var item in organizationIds)
            {
                organizationIdsElement.AddMessage(WorkOrderTags.OrganizationId, new StringElement(item));
            }
            AddMessage(WorkOrderTags.OrganizationIds, organizationIdsElement);
            var terminalIdsElement = new ListElement();
            foreach (var item in terminalIds)
            {
                terminalIdsElement.AddMessage(WorkOrderTags.TerminalId, new StringElement(item));
            }
            AddMessage(WorkOrderTags.TerminalIds, terminalIdsElement);
        }

        private WorkOrderFilterMessage(Message message)
            : base(message)
        {
        }

        public static WorkOrderFilterMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.WorkOrderFilter ? new WorkOrderFilterMessage(message) : null;
        }
    }
}
