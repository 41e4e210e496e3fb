/*
 * Asks for one report by diagnosis result id, carried as a string element under
 * ReportTags.DiagnosisResultId inside a ReportTags.GetReport message. Outside code reaches the
 * protected decoding constructor only through Convert, which returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportRequest : ClientRequestMessage
    {
        public string DiagnosisResultId { get; }

        /// <summary>
        /// 获取报告
        /// </summary>
        /// <param name="diagnosisResultId"></param>
        public GetReportRequest(string diagnosisResultId) : base(ReportTags.GetReport)
        {
            DiagnosisResultId = diagnosisResultId;
            AddMessage(ReportTags.DiagnosisResultId, new StringElement(diagnosisResultId));
        }

        protected GetReportRequest(Message message) : base(message)
        {
            DiagnosisResultId = GetElement<StringElement>(ReportTags.DiagnosisResultId).Value;
        }

        public static GetReportRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.GetReport)
                return new GetReportRequest(message);

            return null;
        }
    }
}
