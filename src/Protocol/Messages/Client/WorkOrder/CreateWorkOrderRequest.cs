using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Makes a work order for a patient.
    /// </summary>
    internal class CreateWorkOrderRequest : ClientRequestMessage
    {
        public string OrganizationId { get; }

        public string TerminalId { get; }

        public string DoctorId { get; }

        public DateTime AppointmentTime { get; }

        public IReadOnlyList<string> PackageIds { get; }

        public WorkOrderPatientMessage Patient { get; }

        public WorkOrderSource Source { get; }

        public string SourceId { get; }

        public IReadOnlyList<WorkOrderPatientMedicalHistoryMessage> MedicalHistories { get; }

        public CreateWorkOrderRequest(string organizationId, string terminalId, string doctorId, DateTime appointmentTime, IEnumerable<string> packageIds, WorkOrderPatientMessage patient, WorkOrderSource source, string sourceId, IEnumerable<WorkOrderPatientMedicalHistoryMessage> medicalHistories)
            : base(WorkOrderTags.CreateWorkOrder)
        {
            OrganizationId = organizationId;
            TerminalId = terminalId;
            DoctorId = doctorId;
            AppointmentTime = appointmentTime;
            Patient = patient;
            Source = source;
            SourceId = sourceId;
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
            AddMessage(WorkOrderTags.TerminalId, new StringElement(terminalId));
            AddMessage(WorkOrderTags.DiagnosisDoctorId, new StringElement(doctorId));
            AddMessage(WorkOrderTags.AppointmentTime, new DateTimeElement(appointmentTime));
            var packageIdsElement = new ListElement();
            foreach (var item in packageIds)
            {
                packageIdsElement.AddMessage(WorkOrderTags.DiagnosisPackageId, new StringElement(item));
            }
            AddMessage(WorkOrderTags.DiagnosisPackageIds, packageIdsElement);
            if (patient != null)
            {
                AddMessage(patient);
            }
            AddMessage(WorkOrderTags.WorkOrderSource, new IntegerElement((int)source));
            AddMessage(WorkOrderTags.SourceId, new StringElement(sourceId));
            var medicalHistoriesElement = new ListElement();
            foreach (var item in medicalHistories)
            {
                medicalHistoriesElement.AddMessage(item);
            }
            AddMessage(WorkOrderTags.MedicalRecords, medicalHistoriesElement);
            PackageIds = packageIds.ToList();
            MedicalHistories = medicalHistories.ToList();
        }

        private CreateWorkOrderRequest(Message message)
            : base(message)
        {
            OrganizationId = GetElement<StringElement>(WorkOrderTags.OrganizationId).Value;
            TerminalId = GetElement<StringElement>(WorkOrderTags.TerminalId).Value;
            DoctorId = GetElement<StringElement>(WorkOrderTags.DiagnosisDoctorId).Value;
            AppointmentTime = GetElement<DateTimeElement>(WorkOrderTags.AppointmentTime).Value;
            PackageIds = GetElement<ListElement>(WorkOrderTags.DiagnosisPackageIds).Value.Select(m => ((StringElement)m.Element).Value).ToList();
            if (HasTag(WorkOrderTags.WorkOrderPatient))
            {
                Patient = WorkOrderPatientMessage.Convert(GetMessage(WorkOrderTags.WorkOrderPatient));
            }
            Source = (WorkOrderSource)GetElement<IntegerElement>(WorkOrderTags.WorkOrderSource).Value;
            SourceId = GetElement<StringElement>(WorkOrderTags.SourceId).Value;
            MedicalHistories = GetElement<ListElement>(WorkOrderTags.MedicalRecords).Value.Select(WorkOrderPatientMedicalHistoryMessage.Convert).ToList();
        }

        public static CreateWorkOrderRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.CreateWorkOrder ? new CreateWorkOrderRequest(message) : null;
        }
    }
}
