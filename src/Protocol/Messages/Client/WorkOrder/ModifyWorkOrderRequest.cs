/*
 * Request that changes an existing work order, identified by WorkOrderId and sent under
 * UpdateWorkOrder. It writes the same terminal, doctor, appointment, package, patient and
 * medical-history elements as the create request, but carries no organization, source or source
 * id. Values go only into elements; there is no reading side.
 */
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
        public ModifyWorkOrderRequest(string workOrderId, string terminalId, string doctorId, DateTime appointmentTime, IEnumerable<string> packageIds, WorkOrderPatientMessage patient, IEnumerable<WorkOrderPatientMedicalHistoryMessage> medicalHistories)
            : base(WorkOrderTags.UpdateWorkOrder)
        {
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
            // A null patient leaves the patient entry out instead of sending an empty one.
            if (patient != null)
            {
                AddMessage(patient);
            }
            var medicalHistoriesElement = new ListElement();
            // Each history is added as a whole message. A null sequence throws when the loop
            // starts, while an empty one writes an empty MedicalRecords list.
            foreach (var item in medicalHistories)
            {
                medicalHistoriesElement.AddMessage(item);
            }
            AddMessage(WorkOrderTags.MedicalRecords, medicalHistoriesElement);
        }
    }
}
