using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    /// <summary>
    /// Request to add a report of the fixed report format to a terminal record, sent under the
    /// AddReport tag.
    /// </summary>
    class AddReportRequest : DictionaryMessage
    {
        public string UserId { get; }

        public string TerminalRecordId { get; }

        public ReportInfoMessage ReportInfo { get; }

        public AddReportRequest(string userId, string terminalRecordId, ReportInfoMessage reportInfo)
            : base(ReportTags.AddReport)
        {
            UserId = userId;
            TerminalRecordId = terminalRecordId;
            ReportInfo = reportInfo;
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(ReportInfo);
        }

        private AddReportRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
            ReportInfo = ReportInfoMessage.Convert(GetMessage(ReportTags.ReportInfo));
        }

        public static AddReportRequest Convert(Message message)
        {
            return message.Tag == ReportTags.AddReport ? new AddReportRequest(message) : null;
        }
    }
}
