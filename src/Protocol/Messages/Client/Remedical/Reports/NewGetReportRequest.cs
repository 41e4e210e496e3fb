/*
 * Asks for one new-format report by its result id, sent under ReportTags.NewGetReport. The id is
 * stored under ReportTags.DiagnosisResultId, the same key GetReportRequest uses, and Convert tells
 * the two apart only by the message tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class NewGetReportRequest: DictionaryMessage
    {
        public string ReportResultId { get; }

        /// <summary>
        /// 获取报告
        /// </summary>
        public NewGetReportRequest(string reportResultId) : base(ReportTags.NewGetReport)
        {
            ReportResultId = reportResultId;
            AddMessage(ReportTags.DiagnosisResultId, new StringElement(reportResultId));
        }

        protected NewGetReportRequest(Message message) : base(message)
        {
            ReportResultId = GetElement<StringElement>(ReportTags.DiagnosisResultId).Value;
        }

        public static NewGetReportRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.NewGetReport)
                return new NewGetReportRequest(message);

            return null;
        }
    }
}
