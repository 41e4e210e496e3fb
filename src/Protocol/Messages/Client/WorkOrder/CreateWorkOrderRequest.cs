/*
 * Builds the request that creates a work order; it has no reading side, and its values go only
 * into tagged elements, not properties. It writes, in this order, the organization, terminal,
 * doctor and appointment time, a list of package ids, the optional patient, the source and its id,
 * and the medical histories.
 */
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
        public CreateWorkOrderRequest(string organizationId, string terminalId, string doctorId, DateTime appointmentTime, IEnumerable<string> packageIds, WorkOrderPatientMessage patient, WorkOrderSource source, string sourceId, IEnumerable<WorkOrderPatientMedicalHistoryMessage> medicalHistories)
            : base(WorkOrderTags.CreateWorkOrder)
        {
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
            AddMessage(WorkOrderTags.TerminalId, new StringElement(terminalId));
            AddMessage(WorkOrderTags.DiagnosisDoctorId, new StringElement(doctorId));
            AddMessage(WorkOrderTags.AppointmentTime, new DateTimeElement(appointmentTime));
            var packageIdsElement = new ListElement();
            // Each id becomes its own DiagnosisPackageId entry, so three ids give a list of three
            // entries in input order. A null sequence throws when the loop starts, and an empty
            // one still writes an empty list.
            foreach (var item in packageIds)
            {
                packageIdsElement.AddMessage(WorkOrderTags.DiagnosisPackageId, new StringElement(item));
            }
            AddMessage(WorkOrderTags.DiagnosisPackageIds, packageIdsElement);
            // Without a patient, no patient entry is written at all.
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
        }
    }
}
