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
        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public string PatientName { get; }

        public string PatientId { get; }

        public string SourceName { get; }

        public IReadOnlyList<WorkOrderSource> WorkOrderSources { get; }

        public IReadOnlyList<WorkOrderState> WorkOrderStates { get; }

        public IReadOnlyList<string> OrganizationIds { get; }

        public IReadOnlyList<string> TerminalIds { get; }

        public WorkOrderFilterMessage(DateTime startTime, DateTime endTime, string patientName, string patientId, string sourceName, IEnumerable<WorkOrderSource> workOrderSources, IEnumerable<WorkOrderState> workOrderStates, IEnumerable<string> organizationIds, IEnumerable<string> terminalIds)
            : base(WorkOrderTags.WorkOrderFilter)
        {
            StartTime = startTime;
            EndTime = endTime;
            PatientName = patientName;
            PatientId = patientId;
            SourceName = sourceName;
            AddMessage(WorkOrderTags.StartTime, new DateTimeElement(startTime));
            AddMessage(WorkOrderTags.EndTime, new DateTimeElement(endTime));
            AddMessage(WorkOrderTags.PatientName, new StringElement(patientName));
            AddMessage(WorkOrderTags.PatientId, new StringElement(patientId));
            AddMessage(WorkOrderTags.SourceName, new StringElement(sourceName));
            var workOrderSourcesElement = new ListElement();
            foreach (var item in workOrderSources)
            {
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
            WorkOrderSources = workOrderSources.ToList();
            WorkOrderStates = workOrderStates.ToList();
            OrganizationIds = organizationIds.ToList();
            TerminalIds = terminalIds.ToList();
        }

        private WorkOrderFilterMessage(Message message)
            : base(message)
        {
            StartTime = GetElement<DateTimeElement>(WorkOrderTags.StartTime).Value;
            EndTime = GetElement<DateTimeElement>(WorkOrderTags.EndTime).Value;
            PatientName = GetElement<StringElement>(WorkOrderTags.PatientName).Value;
            PatientId = GetElement<StringElement>(WorkOrderTags.PatientId).Value;
            SourceName = GetElement<StringElement>(WorkOrderTags.SourceName).Value;
            WorkOrderSources = GetElement<ListElement>(WorkOrderTags.WorkOrderSources).Value.Select(m => (WorkOrderSource)((IntegerElement)m.Element).Value).ToList();
            WorkOrderStates = GetElement<ListElement>(WorkOrderTags.WorkOrderStates).Value.Select(m => (WorkOrderState)((IntegerElement)m.Element).Value).ToList();
            OrganizationIds = GetElement<ListElement>(WorkOrderTags.OrganizationIds).Value.Select(m => ((StringElement)m.Element).Value).ToList();
            TerminalIds = GetElement<ListElement>(WorkOrderTags.TerminalIds).Value.Select(m => ((StringElement)m.Element).Value).ToList();
        }

        public static WorkOrderFilterMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.WorkOrderFilter ? new WorkOrderFilterMessage(message) : null;
        }
    }
}
