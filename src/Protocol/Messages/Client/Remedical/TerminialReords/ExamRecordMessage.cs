/*
 * Carries one terminal exam record under the tag TerminalRecord: record id, creation time,
 * terminal and organization descriptions, patient id and names, exam id and accession number. The
 * public constructor keeps each value in a property and writes it as an element. The private
 * constructor, reached through Convert, reads the same nine tags back into the properties. Unlike
 * ExamRecord1Message, it has no carotid 3D flag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class ExamRecordMessage : DictionaryMessage
    {
        public ExamRecordMessage(
            string recordId, DateTime createTime, string terminalDesc, string organizationDesc, string patientId,
            string firstName, string lastName, string examId, string accessionNumber) : 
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
            AddMessage(RemedicalTags.PatientId, new StringElement(patientId));
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            AddMessage(RemedicalTags.ExamId, new StringElement(examId));
            AddMessage(RemedicalTags.AccessionNumber, new StringElement(accessionNumber));
        }

        /// <summary>
        /// No HasCarotid3D tag is read here, so a message built by ExamRecord1Message with the flag
        /// set parses here without exposing the flag.
        /// </summary>
        private ExamRecordMessage(Message message) : base(message)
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
        }

        /// <summary>
        /// Id, CreateTime and OrganizationDesc can be reassigned, but that changes only the
        /// property and not the element already added to the message.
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

        /// <summary>
        /// Shares the TerminalRecord tag with ExamRecord1Message.Convert; any message carrying that
        /// tag is accepted here, and every other tag gives null.
        /// </summary>
        public static new ExamRecordMessage Convert(Message message)
        {
            if (message.Tag == RemedicalTags.TerminalRecord)
            {
                return new ExamRecordMessage(message);
            }

            return null;
        }
    }
}
