/*
 * Read-only view of one work order as the server sends it. The private constructor reads the id,
 * number, appointment time, source, state and doctor id. It then converts the terminal,
 * organization and patient only when their tags are present, and finally converts the package and
 * medical-history lists. Convert returns null unless the tag is WorkOrder, and
 * LoadWorkOrdersSuccess runs each list entry through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// A work order: an appointment of a patient for diagnosis packages on a terminal.
    /// </summary>
    internal class WorkOrderMessage : DictionaryMessage
    {
        public string Id { get; }

        public int Number { get; }

        public DateTime AppointmentTime { get; }

        public WorkOrderSource Source { get; }

        public WorkOrderState State { get; }

        public string DoctorId { get; }

        public TerminalBaseInfoMessage Terminal { get; }

        public OrganBaseInfoMessage Organization { get; }

        public WorkOrderPatientMessage Patient { get; }

        public IReadOnlyList<DiagnosisPackageMessage> DiagnosisPackages { get; }

        public IReadOnlyList<WorkOrderPatientMedicalHistoryMessage> MedicalHistories { get; }

        private WorkOrderMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
            Number = GetElement<IntegerElement>(WorkOrderTags.WorkOrderNumber).Value;
            AppointmentTime = GetElement<DateTimeElement>(WorkOrderTags.AppointmentTime).Value;
            // Source and state arrive as integers and are cast to their enums. An integer with no
            // named member still casts without error.
            Source = (WorkOrderSource)GetElement<IntegerElement>(WorkOrderTags.WorkOrderSource).Value;
            State = (WorkOrderState)GetElement<IntegerElement>(WorkOrderTags.WorkOrderState).Value;
            DoctorId = GetElement<StringElement>(WorkOrderTags.DiagnosisDoctorId).Value;
            // Terminal, Organization and Patient stay null when their tags are missing, so callers
            // must handle null for each of them.
            if (HasTag(CommonTags.TerminalInfo))
            {
                Terminal = TerminalBaseInfoMessage.Convert(GetMessage(CommonTags.TerminalInfo));
            }
            if (HasTag(CommonTags.OrganizationInfo))
            {
                Organization = OrganBaseInfoMessage.Convert(GetMessage(CommonTags.OrganizationInfo));
            }
            if (HasTag(WorkOrderTags.WorkOrderPatient))
            {
                Patient = WorkOrderPatientMessage.Convert(GetMessage(WorkOrderTags.WorkOrderPatient));
            }
            // Each package entry becomes a DiagnosisPackageMessage, or null when its tag is not
            // DiagnosisPackage. The list keeps the entry count and order.
            DiagnosisPackages = GetElement<ListElement>(WorkOrderTags.DiagnosisPackages).Value.Select(DiagnosisPackageMessage.Convert).ToList();
            MedicalHistories = GetElement<ListElement>(WorkOrderTags.MedicalRecords).Value.Select(WorkOrderPatientMedicalHistoryMessage.Convert).ToList();
        }

        public static WorkOrderMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.WorkOrder ? new WorkOrderMessage(message) : null;
        }
    }
}
