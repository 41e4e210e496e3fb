using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// Changes a work order that is still ready.
    /// </summary>
    internal class ModifyWorkOrderRequest : ClientRequestMessage
    {
        public string WorkOrderId { get; }

        public string TerminalId { get; }

        public string DoctorId { get; }

        public DateTime AppointmentTime { get; }

        public IReadOnlyList<string> PackageIds { get; }

        public WorkOrderPatientMessage Patient { get; }

        public IReadOnlyList<WorkOrderPatientMedicalHistoryMessage> MedicalHistories { get; }

        public ModifyWorkOrderRequest(string workOrderId, string terminalId, string doctorId, DateTime appointmentTime, IEnumerable<string> packageIds, WorkOrderPatientMessage patient, IEnumerable<WorkOrderPatientMedicalHistoryMessage> medicalHistories)
            : base(WorkOrderTags.UpdateWorkOrder)
        {
            WorkOrderId = workOrderId;
            TerminalId = terminalId;
            DoctorId = doctorId;
            AppointmentTime = appointmentTime;
            Patient = patient;
            AddMessage(WorkOrderTags.WorkOrderId, new StringElement(workOrderId));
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
            var medicalHistoriesElement = new ListElement();
            foreach (var item in medicalHistories)
            {
                medicalHistoriesElement.AddMessage(item);
            }
            AddMessage(WorkOrderTags.MedicalRecords, medicalHistoriesElement);
            PackageIds = packageIds.ToList();
            MedicalHistories = medicalHistories.ToList();
        }

        private ModifyWorkOrderRequest(Message message)
            : base(message)
        {
            WorkOrderId = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
            TerminalId = GetElement<StringElement>(WorkOrderTags.TerminalId).Value;
            DoctorId = GetElement<StringElement>(WorkOrderTags.DiagnosisDoctorId).Value;
            AppointmentTime = GetElement<DateTimeElement>(WorkOrderTags.AppointmentTime).Value;
            PackageIds = GetElement<ListElement>(WorkOrderTags.DiagnosisPackageIds).Value.Select(m => ((StringElement)m.Element).Value).ToList();
            if (HasTag(WorkOrderTags.WorkOrderPatient))
            {
                Patient = WorkOrderPatientMessage.Convert(GetMessage(WorkOrderTags.WorkOrderPatient));
            }
            MedicalHistories = GetElement<ListElement>(WorkOrderTags.MedicalRecords).Value.Select(WorkOrderPatientMedicalHistoryMessage.Convert).ToList();
        }

        public static ModifyWorkOrderRequest Convert(Message message)
        {
            return message.Tag == WorkOrderTags.UpdateWorkOrder ? new ModifyWorkOrderRequest(message) : null;
        }
    }
}
