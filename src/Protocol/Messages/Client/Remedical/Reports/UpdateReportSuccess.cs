/*
 * Confirms a report update by returning the report code under ReportTags.ReportCode, the same key
 * AddReportSuccess uses. Convert tells the two apart by checking for
 * ReportTags.UpdateReportSuccess, and any other tag gives null.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class UpdateReportSuccess: DictionaryMessage
    {
        public string ReportCode { get; }

        public UpdateReportSuccess(string reportCode) : base(ReportTags.UpdateReportSuccess)
        {
            ReportCode = reportCode;
            AddMessage(ReportTags.ReportCode, new StringElement(reportCode));
        }

        public UpdateReportSuccess(Message message) : base(message)
        {
            ReportCode = GetElement<StringElement>(ReportTags.ReportCode).Value;
        }

        public static UpdateReportSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.UpdateReportSuccess)
                return new UpdateReportSuccess(message);

            return null;
        }

    }
}
