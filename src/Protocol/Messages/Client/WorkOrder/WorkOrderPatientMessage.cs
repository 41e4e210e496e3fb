/*
 * Carries the patient of a work order as a dictionary message under the WorkOrderPatient tag. The
 * public constructor keeps the values and writes them as elements. Convert, when the tag matches,
 * passes the message to the private constructor, which reads the same tags back. The element kinds
 * must agree on both sides, because each read asks for a specific element type.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// The patient of a work order; PatientId is the identity card number.
    /// </summary>
    internal class WorkOrderPatientMessage : DictionaryMessage
    {
        public string PatientId { get; }

        public string FirstName { get; }

        public string LastName { get; }

        public GenderType GenderType { get; }

        public DateTime? Birthday { get; }

        public WorkOrderPatientMessage(string patientId, string firstName, string lastName, GenderType genderType, DateTime? birthday)
            : base(WorkOrderTags.WorkOrderPatient)
        {
            PatientId = patientId;
            FirstName = firstName;
            LastName = lastName;
            GenderType = genderType;
            Birthday = birthday;
            AddMessage(WorkOrderTags.PatientId, new StringElement(patientId));
            AddMessage(WorkOrderTags.FirstName, new StringElement(firstName));
            AddMessage(WorkOrderTags.LastName, new StringElement(lastName));
            // The enum goes on the wire as its int value. The reading side casts it back without a
            // range check, so a number with no GenderType member comes through as that raw value.
            AddMessage(WorkOrderTags.GenderType, new IntegerElement((int)genderType));
            // Birthday is written only when it has a value, and the reader checks HasTag before
            // reading it. A null birthday therefore round-trips as null, and a missing Birthday
            // element is never requested.
            if (birthday.HasValue)
            {
                AddMessage(WorkOrderTags.Birthday, new DateTimeElement(birthday.Value));
            }
        }

        private WorkOrderPatientMessage(Message message)
            : base(message)
        {
            PatientId = GetElement<StringElement>(WorkOrderTags.PatientId).Value;
            FirstName = GetElement<StringElement>(WorkOrderTags.FirstName).Value;
            LastName = GetElement<StringElement>(WorkOrderTags.LastName).Value;
            GenderType = (GenderType)GetElement<IntegerElement>(WorkOrderTags.GenderType).Value;
            if (HasTag(WorkOrderTags.Birthday))
            {
                Birthday = GetElement<DateTimeElement>(WorkOrderTags.Birthday).Value;
            }
        }

        public static WorkOrderPatientMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.WorkOrderPatient ? new WorkOrderPatientMessage(message) : null;
        }
    }
}
