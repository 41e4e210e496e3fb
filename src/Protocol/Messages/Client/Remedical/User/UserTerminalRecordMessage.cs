/*
 * Carries one row of a user's terminal record listing under RemedicalTags.UserTerminalRecord. The
 * row holds a record id, organization and terminal names, patient card id and names, creation
 * time, and comment and report counts. The first constructor stores each value in a get-only
 * property and writes the matching element, and the second reads the same nine tags back. The
 * parsing constructor is public, so it can be called directly without the tag check that Convert
 * performs.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.User
{
    class UserTerminalRecordMessage : DictionaryMessage
    {
        public string RecordId { get; }
        public string OrganizationName { get; }
        public string TerminalName { get; }
        public string PatientCardId { get; }
        public string PatientFirstName { get; }
        public string PatientLastName { get; }
        public DateTime CreateTime { get; }
        public int CommentCount { get; }
        public int ReportCount { get; }

        public UserTerminalRecordMessage(
            string recordId, string orgName, string terminalName, string patientCardId, string firstName, string lastName,
            DateTime createTime, int commentCount, int reportCount)
            : base(RemedicalTags.UserTerminalRecord)
        {
            RecordId = recordId;
            // The record id is written under the RemedicalTags.ID tag, not TerminalRecordId as in
            // the exam record messages.
            AddMessage(RemedicalTags.ID, new StringElement(recordId));
            OrganizationName = orgName;
            AddMessage(CommonTags.OrganizationName, new StringElement(orgName));
            TerminalName = terminalName;
            AddMessage(CommonTags.TerminalName, new StringElement(terminalName));
            PatientCardId = patientCardId;
            // PatientCardId is written under RemedicalTags.PatientId, the same tag the exam record
            // messages use for their patient id.
            AddMessage(RemedicalTags.PatientId, new StringElement(patientCardId));
            PatientFirstName = firstName;
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            PatientLastName = lastName;
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            CreateTime = createTime;
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
            CommentCount = commentCount;
            // Both counts are written as IntegerElement, and the parsing constructor reads them
            // back as int.
            AddMessage(RemedicalTags.CommentCount, new IntegerElement(commentCount));
            ReportCount = reportCount;
            AddMessage(RemedicalTags.ReportCount, new IntegerElement(reportCount));
        }

        public UserTerminalRecordMessage(Message message)
            : base(message)
        {
            RecordId = GetElement<StringElement>(RemedicalTags.ID).Value;
            OrganizationName = GetElement<StringElement>(CommonTags.OrganizationName).Value;
            TerminalName = GetElement<StringElement>(CommonTags.TerminalName).Value;
            PatientCardId = GetElement<StringElement>(RemedicalTags.PatientId).Value;
            PatientFirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            PatientLastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
            CommentCount = GetElement<IntegerElement>(RemedicalTags.CommentCount).Value;
            ReportCount = GetElement<IntegerElement>(RemedicalTags.ReportCount).Value;
        }

        /// <summary>
        /// Returns null for any tag other than UserTerminalRecord; for a matching tag it calls the
        /// public parsing constructor.
        /// </summary>
        public static UserTerminalRecordMessage Convert(Message message)
        {
            if (message.Tag == RemedicalTags.UserTerminalRecord)
                return new UserTerminalRecordMessage(message);
            return null;
        }
    }
}
