/*
 * Wraps one medical history entry as a dictionary message under the MedicalRecord tag. There are
 * two ways in. The public constructor keeps the values and writes each one as a typed element.
 * Convert checks an incoming message's tag and, when it matches, reads the same elements back
 * through the private constructor.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// One entry of a patient's medical history.
    /// </summary>
    internal class WorkOrderPatientMedicalHistoryMessage : DictionaryMessage
    {
        public string Id { get; }

        public string MedicalHistory { get; }

        public DateTime CreateTime { get; }

        /// <summary>
        /// patientId is written as an element but is kept in no property. The reading constructor
        /// does not read it back either, so only Id, MedicalHistory and CreateTime are exposed on
        /// either path.
        /// </summary>
        public WorkOrderPatientMedicalHistoryMessage(string id, string patientId, string medicalHistory, DateTime createTime)
            : base(WorkOrderTags.MedicalRecord)
        {
            Id = id;
            MedicalHistory = medicalHistory;
            CreateTime = createTime;
            AddMessage(WorkOrderTags.MedicalRecordId, new StringElement(id));
            AddMessage(WorkOrderTags.PatientId, new StringElement(patientId));
            AddMessage(WorkOrderTags.PatientMedicalHistory, new StringElement(medicalHistory));
            AddMessage(WorkOrderTags.CreateTime, new DateTimeElement(createTime));
        }

        private WorkOrderPatientMedicalHistoryMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.MedicalRecordId).Value;
            MedicalHistory = GetElement<StringElement>(WorkOrderTags.PatientMedicalHistory).Value;
            CreateTime = GetElement<DateTimeElement>(WorkOrderTags.CreateTime).Value;
        }

        public static WorkOrderPatientMedicalHistoryMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.MedicalRecord ? new WorkOrderPatientMedicalHistoryMessage(message) : null;
        }
    }
}
