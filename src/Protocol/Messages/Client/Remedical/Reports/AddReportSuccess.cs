/*
 * Reports a successful report addition by carrying the report code as a string element under
 * ReportTags.ReportCode. Convert decodes a received message only when its tag is
 * ReportTags.AddReportSuccess and otherwise returns null.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class AddReportSuccess : DictionaryMessage
    {
        public string ReportCode { get; }

        public AddReportSuccess(string reportCode) : base(ReportTags.AddReportSuccess)
        {
            ReportCode = reportCode;
            AddMessage(ReportTags.ReportCode, new StringElement(reportCode));
        }

        public AddReportSuccess(Message message) : base(message)
        {
            ReportCode = GetElement<StringElement>(ReportTags.ReportCode).Value;
        }

        public static AddReportSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.AddReportSuccess)
                return new AddReportSuccess(message);

            return null;
        }
    }
}
