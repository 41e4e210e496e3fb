/*
 * Sends an updated new-format report for a user and terminal record under
 * ReportTags.NewUpdateReport. It uses the same layout as NewAddReportRequest: two string ids and
 * the nested report.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class NewUpdateReportRequest : ClientRequestMessage
    {
        public string UserId { get; }
        /// <summary>
        /// 医疗终端采样记录
        /// </summary>
        public string TerminalRecordId { get; }

        public NewReportInfoMessage ReportInfo { get; }

        public NewUpdateReportRequest(string userId, string terminalRecordId, NewReportInfoMessage reportInfo) : 
            base(ReportTags.NewUpdateReport)
        {
            UserId = userId;
            TerminalRecordId = terminalRecordId;
            ReportInfo = reportInfo;
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(ReportInfo);
        }

        public NewUpdateReportRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
            // The nested report is optional on receipt. Without a ReportTags.NewReportInfo entry,
            // ReportInfo stays null while both ids are still read.
            if (HasTag(ReportTags.NewReportInfo))
            {
                ReportInfo = NewReportInfoMessage.Convert(GetMessage(ReportTags.NewReportInfo));
            }
        }

        public static NewUpdateReportRequest Convert(Message message)
        {
            // Only the tag separates this request from the add request, so Convert checks it
            // before decoding and gives null otherwise.
            if (message.Tag == ReportTags.NewUpdateReport)
                return new NewUpdateReportRequest(message);

            return null;
        }

    }
}
