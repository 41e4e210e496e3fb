/*
 * Requests the report history for one user and one terminal record, encoding both ids as string
 * elements in a ReportTags.GetReports message.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportsRequest: DictionaryMessage
    {
        /// <summary>
        /// 用户标识符
        /// </summary>
        public string UserId { get; }

        /// <summary>
        /// 医疗终端采样记录
        /// </summary>
        public string TerminalRecordId { get; }

        
        /// <summary>
        /// 请求获取历史报告
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="terminalRecordId"></param>
        public GetReportsRequest(string userId, string terminalRecordId) : 
            base(ReportTags.GetReports)
        {
            UserId = userId;
            // The user id goes under ReportTags.RdAccountId, and the decoding constructor reads
            // the same key, so both sides must change together.
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));

            TerminalRecordId = terminalRecordId;
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
        }

        protected GetReportsRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
        }

        public static GetReportsRequest Convert(Message message)
        {
            // Only ReportTags.GetReports messages are decoded, and any other tag yields null
            // rather than an exception.
            if (message.Tag == ReportTags.GetReports)
                return new GetReportsRequest(message);

            return null;
        }

    }
}
