/*
 * Extends the user filter with an organization id and a terminal id, and is sent under
 * RemedicalTags.RecordFilter. The base UserFilterMessage receives the tag, user id, creation time
 * range and patient fields, and this class adds two StringElements under CommonTags. The protected
 * constructor, used by Convert, reads those two elements after the base constructor has parsed the
 * message.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.User
{
    class UserTerminalRecordFilterMessage : UserFilterMessage
    {
        public string OrganizationId { get; }
        public string TerminalId { get; }

        public UserTerminalRecordFilterMessage(string userId, System.DateTime createStartTime, System.DateTime createEndTime,
                                               string patientCardId, string patientFirstName, string patientLastName, string orgId, string terminalId) :
            base(RemedicalTags.RecordFilter, userId, createStartTime, createEndTime, patientCardId, patientFirstName, patientLastName)
        {
            OrganizationId = orgId;
            TerminalId = terminalId;
            AddMessage(CommonTags.OrganizationId, new StringElement(orgId));
            AddMessage(CommonTags.TerminalId, new StringElement(terminalId));
        }

        protected UserTerminalRecordFilterMessage(Message message)
            : base(message)
        {
            OrganizationId = GetElement<StringElement>(CommonTags.OrganizationId).Value;
            TerminalId = GetElement<StringElement>(CommonTags.TerminalId).Value;
        }

        /// <summary>
        /// Matches only RemedicalTags.RecordFilter and returns null for every other tag.
        /// </summary>
        public static new UserTerminalRecordFilterMessage Convert(Message message)
        {
            if (message.Tag == RemedicalTags.RecordFilter)
                return new UserTerminalRecordFilterMessage(message);
            return null;
        }

    }
}
