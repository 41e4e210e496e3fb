/*
 * Defines two replies describing one exam record: creation time, terminal and organization
 * descriptions, patient id and names, exam id and accession number, with GetExamRecord1Result
 * adding a flag for 3D data. Each public constructor sets its properties and writes one tagged
 * element per value, and the private constructor, reached through Convert, reads every element
 * back. Both classes build their messages with the GetExamRecordResult tag, and both Convert
 * methods test that same tag, so the tag does not show which shape a message has. Only the extra
 * HasCarotid3D element marks GetExamRecord1Result's shape.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    class GetExamRecordResult : DictionaryMessage
    {
        public string Id { get;}
        public DateTime CreateTime { get;}
        public string TerminalDesc { get;}
        public string OrganizationDesc { get;}
        public string PatientId { get;}
        public string PatientFirstName { get;}
        public string PatientLastName { get;}
        public string ExamId { get;}
        public string AccessionNumber { get;}
        /// <summary>
        /// Properties are set alongside their elements, written in this order: id, creation time,
        /// the two descriptions, then the patient and exam fields.
        /// </summary>
        public GetExamRecordResult(string recordId,DateTime createTime,string terminalDesc,string organizationDesc,string patientId,string firstName,string lastName,string examId,string accessionNumber) : base(RemedicalTags.GetExamRecordResult)
        {
            Id = recordId;
            CreateTime = createTime;
            // The record id goes under TerminalRecordId, the same tag the exam record requests use
            // for the id they ask for.
            AddMessage(RemedicalTags.TerminalRecordId,new StringElement(recordId));
            // The creation time travels as a DateTimeElement under CreateTime and is read back
            // with the same element type.
            AddMessage(RemedicalTags.CreateTime,new DateTimeElement(createTime));
            TerminalDesc = terminalDesc;
            OrganizationDesc = organizationDesc;
            AddMessage(RemedicalTags.TerminalDescription,new StringElement(terminalDesc));
            AddMessage(RemedicalTags.OrganizationDescription,new StringElement(organizationDesc));
            PatientId = patientId;
            PatientFirstName = firstName;
            PatientLastName = lastName;
            ExamId = examId;
            AccessionNumber = accessionNumber;
            AddMessage(RemedicalTags.PatientId,new StringElement(patientId));
            AddMessage(RemedicalTags.FirstName,new StringElement(firstName));
            AddMessage(RemedicalTags.LastName,new StringElement(lastName));
            AddMessage(RemedicalTags.ExamId,new StringElement(examId));
            AddMessage(RemedicalTags.AccessionNumber,new StringElement(accessionNumber));

        }

        /// <summary>
        /// With no access modifier this constructor is private, so a received message becomes this
        /// type only through Convert.
        /// </summary>
        GetExamRecordResult(Message message) : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
            TerminalDesc = GetElement<StringElement>(RemedicalTags.TerminalDescription).Value;
            OrganizationDesc = GetElement<StringElement>(RemedicalTags.OrganizationDescription).Value;
            PatientId = GetElement<StringElement>(RemedicalTags.PatientId).Value;
            PatientFirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            PatientLastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            ExamId = GetElement<StringElement>(RemedicalTags.ExamId).Value;
            AccessionNumber = GetElement<StringElement>(RemedicalTags.AccessionNumber).Value;

        }
        /// <summary>
        /// Returns null when the tag is not GetExamRecordResult; otherwise the constructor reads
        /// all nine elements.
        /// </summary>
        public new static GetExamRecordResult Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetExamRecordResult?new GetExamRecordResult(message):null;

        }
    }

    /// <summary>
    /// Repeats GetExamRecordResult's fields and tags and adds Has3DData.
    /// </summary>
    class GetExamRecord1Result : DictionaryMessage
    {
        public string Id { get;}
        public DateTime CreateTime { get;}
        public string TerminalDesc { get;}
        public string OrganizationDesc { get;}
        public string PatientId { get;}
        public string PatientFirstName { get;}
        public string PatientLastName { get;}
        public string ExamId { get;}
        public string AccessionNumber { get;}
        public bool Has3DData { get;}
        public GetExamRecord1Result(string recordId,DateTime createTime,string terminalDesc,string organizationDesc,string patientId,string firstName,string lastName,string examId,string accessionNumber,bool has3DData) : base(RemedicalTags.GetExamRecordResult)
        {
            Id = recordId;
            CreateTime = createTime;
            AddMessage(RemedicalTags.TerminalRecordId,new StringElement(recordId));
            AddMessage(RemedicalTags.CreateTime,new DateTimeElement(createTime));
            TerminalDesc = terminalDesc;
            OrganizationDesc = organizationDesc;
            AddMessage(RemedicalTags.TerminalDescription,new StringElement(terminalDesc));
            AddMessage(RemedicalTags.OrganizationDescription,new StringElement(organizationDesc));
            PatientId = patientId;
            PatientFirstName = firstName;
            PatientLastName = lastName;
            ExamId = examId;
            AccessionNumber = accessionNumber;
            Has3DData = has3DData;
            AddMessage(RemedicalTags.PatientId,new StringElement(patientId));
            AddMessage(RemedicalTags.FirstName,new StringElement(firstName));
            AddMessage(RemedicalTags.LastName,new StringElement(lastName));
            AddMessage(RemedicalTags.ExamId,new StringElement(examId));
            AddMessage(RemedicalTags.AccessionNumber,new StringElement(accessionNumber));
            // Has3DData is written under the HasCarotid3D tag as a BoolElement; it is the only
            // element this class has beyond those of GetExamRecordResult.
            AddMessage(RemedicalTags.HasCarotid3D,new BoolElement(has3DData));

        }

        GetExamRecord1Result(Message message) : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
            TerminalDesc = GetElement<StringElement>(RemedicalTags.TerminalDescription).Value;
            OrganizationDesc = GetElement<StringElement>(RemedicalTags.OrganizationDescription).Value;
            PatientId = GetElement<StringElement>(RemedicalTags.PatientId).Value;
            PatientFirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            PatientLastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            ExamId = GetElement<StringElement>(RemedicalTags.ExamId).Value;
            AccessionNumber = GetElement<StringElement>(RemedicalTags.AccessionNumber).Value;
            // Also reads HasCarotid3D, which a message built by GetExamRecordResult does not
            // contain even though it carries the same tag.
            Has3DData = GetElement<BoolElement>(RemedicalTags.HasCarotid3D).Value;

        }
        /// <summary>
        /// Tests the GetExamRecordResult tag, the same one the other result class tests.
        /// </summary>
        public new static GetExamRecord1Result Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetExamRecordResult?new GetExamRecord1Result(message):null;

        }
    }
}
