/*
 * Returns one report info message nested inside a ReportTags.GetReportSuccess message.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportSuccess: DictionaryMessage
    {
        public ReportInfoMessage ReportInfo { get; private set; }

        public GetReportSuccess(ReportInfoMessage report) : base(ReportTags.GetReportSuccess)
        {
            ReportInfo = report;
            AddMessage(report);
        }

        public GetReportSuccess(Message message): base(message)
        {
            // The nested report is looked up under ReportTags.ReportInfo, so the report passed to
            // the other constructor is read back only if AddMessage stores it under that tag.
            ReportInfo = ReportInfoMessage.Convert(GetMessage(ReportTags.ReportInfo));
        }

        public static GetReportSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.GetReportSuccess)
                return new GetReportSuccess(message);

            return null;
        }
    }
}
