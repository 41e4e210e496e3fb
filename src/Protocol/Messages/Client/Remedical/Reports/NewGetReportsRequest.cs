/*
 * Requests the new-format report history for one user and one terminal record, sent under
 * ReportTags.NewGetReportsRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class NewGetReportsRequest : ClientRequestMessage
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
        public NewGetReportsRequest(string userId, string terminalRecordId) :
            base(ReportTags.NewGetReportsRequest)
        {
            UserId = userId;
            // Uses the same RdAccountId and TerminalRecordId keys as GetReportsRequest, so only
            // the message tag separates the two requests when received.
            AddMessage(ReportTags.RdAccountId, new StringElement(userId));

            TerminalRecordId = terminalRecordId;
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
        }

        /// <summary>
        /// Protected, so outside code decodes through Convert, which returns null for other tags
        /// instead of reading elements that may not be there.
        /// </summary>
        protected NewGetReportsRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;
        }

        public static NewGetReportsRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.NewGetReportsRequest)
                return new NewGetReportsRequest(message);

            return null;
        }

    }
}
