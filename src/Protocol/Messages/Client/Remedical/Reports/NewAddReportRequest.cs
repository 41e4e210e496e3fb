/*
 * Sends a new-format report for a user and terminal record, with the ids as string elements and
 * the report nested as its own message. On decoding, the nested report is optional.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class NewAddReportRequest : ClientRequestMessage
    {
        public string UserId { get; }
        /// <summary>
        /// 医疗终端采样记录
        /// </summary>
        public string TerminalRecordId { get; }
        public NewReportInfoMessage ReportInfo { get; }

        public NewAddReportRequest(string userId, string terminalRecordId, NewReportInfoMessage reportInfo) :
            base(ReportTags.NewAddReport)
        {
            UserId = userId;
            TerminalRecordId = terminalRecordId;
            ReportInfo = reportInfo;
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(ReportInfo);
        }

        public NewAddReportRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
            // When the message has no ReportTags.NewReportInfo entry, ReportInfo stays null while
            // the two ids are still read, so callers must check it before use.
            if (HasTag(ReportTags.NewReportInfo))
            {
                ReportInfo = NewReportInfoMessage.Convert(GetMessage(ReportTags.NewReportInfo));
            }
        }

        public static NewAddReportRequest Convert(Message message)
        {
            // Messages tagged anything other than ReportTags.NewAddReport are not decoded and give
            // null.
            if (message.Tag == ReportTags.NewAddReport)
                return new NewAddReportRequest(message);

            return null;
        }

    }
}
