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
        public ReportInfoMessage ReportInfo { get; }

        public AddReportRequest(string userId, string terminalRecordId, ReportInfoMessage reportInfo)
            : base(ReportTags.AddReport)
        {
            ReportInfo = reportInfo;
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(ReportInfo);
        }
    }
}
