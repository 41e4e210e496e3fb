/*
 * Requests a report by its code, sent under the ReportTags.FindDiagnosisResult tag with the code
 * stored under RemedicalTags.ReportCode. Encoding and decoding must keep using these same two
 * tags, because Convert matches on the first and the protected constructor reads the second.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportByCodeRequest: DictionaryMessage
    {
        public string ReportCode { get; }
        public GetReportByCodeRequest(string reportCode) : base(ReportTags.FindDiagnosisResult)
        {
            ReportCode = reportCode;
            AddMessage(RemedicalTags.ReportCode, new StringElement(reportCode));
        }

        protected GetReportByCodeRequest(Message message) : base(message)
        {
            ReportCode = GetElement<StringElement>(RemedicalTags.ReportCode).Value;
        }

        public static GetReportByCodeRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.FindDiagnosisResult)
                return new GetReportByCodeRequest(message);

            return null;
        }
    }
}
