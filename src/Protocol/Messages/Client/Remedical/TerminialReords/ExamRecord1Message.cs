/*
 * Carries one terminal exam record under the tag TerminalRecord: record id, creation time,
 * terminal and organization descriptions, patient id and names, exam id, accession number, and an
 * optional carotid 3D flag. The public constructor sets each property and writes the matching
 * element. The private constructor, reached through Convert, reads the same tags back into the
 * properties.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class ExamRecord1Message : DictionaryMessage
    {
        public ExamRecord1Message(
            string recordId, DateTime createTime, string terminalDesc, string organizationDesc, string patientId,
            string firstName, string lastName, string examId, string accessionNumber, bool hasCarotid3D) : 
            base(RemedicalTags.TerminalRecord)
        {
            Id = recordId;
            CreateTime = createTime;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(recordId));
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
            TerminalDesc = terminalDesc;
            OrganizationDesc = organizationDesc;
            AddMessage(CommonTags.TerminalDescription, new StringElement(terminalDesc));
            AddMessage(CommonTags.OrganizationDescription, new StringElement(organizationDesc));
            PatientId = patientId;
            PatientFirstName = firstName;
            PatientLastName = lastName;
            ExamId = examId;
            AccessionNumber = accessionNumber;
            HasCarotid3D = hasCarotid3D;
            AddMessage(RemedicalTags.PatientId, new StringElement(patientId));
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            AddMessage(RemedicalTags.ExamId, new StringElement(examId));
            AddMessage(RemedicalTags.AccessionNumber, new StringElement(accessionNumber));

            // The flag element is written only when the flag is true, so hasCarotid3D = false adds
            // nine elements and true adds ten.
            if (HasCarotid3D)
            {
                AddMessage(RemedicalTags.HasCarotid3D, new BoolElement(hasCarotid3D));
            }
        }

        private ExamRecord1Message(Message message) : base(message)
        {
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
            Id = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            TerminalDesc = GetElement<StringElement>(CommonTags.TerminalDescription).Value;
            OrganizationDesc = GetElement<StringElement>(CommonTags.OrganizationDescription).Value;
            PatientId = GetElement<StringElement>(RemedicalTags.PatientId).Value;
            PatientFirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            PatientLastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            ExamId = GetElement<StringElement>(RemedicalTags.ExamId).Value;
            AccessionNumber = GetElement<StringElement>(RemedicalTags.AccessionNumber).Value;
            // A missing tag leaves HasCarotid3D at its default false, matching the way the writing
            // constructor omits a false flag, so the value comes back the same either way.
            if (HasTag(RemedicalTags.HasCarotid3D))
            {
                HasCarotid3D = GetElement<BoolElement>(RemedicalTags.HasCarotid3D).Value;
            }
        }

        /// <summary>
        /// Id, CreateTime, OrganizationDesc and HasCarotid3D have setters, but assigning them later
        /// changes only the property; the elements added in the constructor keep the values they
        /// were built with.
        /// </summary>
        public string Id { get; set; }
        public DateTime CreateTime { get; set; }
        public string TerminalDesc { get; }
        public string OrganizationDesc { get; set; }
        public string PatientId { get; }
        public string PatientFirstName { get;  }
        public string PatientLastName { get; }
        public string ExamId { get; }
        public string AccessionNumber { get; }

        public bool HasCarotid3D { get; set; }

        /// <summary>
        /// ExamRecordMessage.Convert accepts the same TerminalRecord tag, so the tag alone does not
        /// tell which of the two classes built a message.
        /// </summary>
        public static new ExamRecord1Message Convert(Message message)
        {
            if (message.Tag == RemedicalTags.TerminalRecord)
            {
                return new ExamRecord1Message(message);
            }

            return null;
        }
    }
}
