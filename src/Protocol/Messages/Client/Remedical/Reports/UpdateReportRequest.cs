/*
 * Sends an updated report for a user and terminal record under ReportTags.UpdateReport, with the
 * ids as string elements and the report nested as a message. The decoding constructor is
 * protected, so outside code reaches it through Convert.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class UpdateReportRequest: DictionaryMessage
    {
        public string UserId { get; }
        /// <summary>
        /// 医疗终端采样记录
        /// </summary>
        public string TerminalRecordId { get; }

        public ReportInfoMessage ReportInfo { get; }

        public UpdateReportRequest(string userId, string terminalRecordId, ReportInfoMessage reportInfo) : base(ReportTags.UpdateReport)
        {
            UserId = userId;
            TerminalRecordId = terminalRecordId;
            ReportInfo = reportInfo;
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(ReportInfo);
        }

        protected UpdateReportRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
            // Unlike the new-format requests, no HasTag check guards this read, and the report is
            // looked up under ReportTags.ReportInfo.
            ReportInfo = ReportInfoMessage.Convert(GetMessage(ReportTags.ReportInfo));
        }

        public static UpdateReportRequest Convert(Message message)
        {
            // Convert returns null for other tags before the protected constructor runs.
            if (message.Tag != ReportTags.UpdateReport)
                return null;
            return new UpdateReportRequest(message);
        }
    }
}
