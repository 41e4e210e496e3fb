/*
 * Carries a list of report info messages plus an optional creation time, encoding both into a
 * tagged message and decoding them back. Both constructors fill Reports by running the list
 * element's entries through ReportInfoMessage.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetFinishedReportSuccess : DictionaryMessage
    {
        public DateTime CreateDateTime { get; }

        public IReadOnlyList<ReportInfoMessage> Reports { get; }

        public DateTime? LastFinishedRecordCreateTime => CreateDateTime;

        public GetFinishedReportSuccess(IEnumerable<ReportInfoMessage> reports, DateTime? createTime) : base(ReportTags.GetFinishedReportSuccess)
        {
            // The create time is optional. When it is null, no CreateTime element is written and
            // CreateDateTime keeps default(DateTime). The decoding constructor mirrors this with
            // HasTag.
            if (createTime.HasValue)
            {
                CreateDateTime = createTime.Value;
                AddMessage(ReportTags.CreateTime, new DateTimeElement(createTime.Value));
            }

            var reportsElement = new ListElement();
            // A null sequence throws here, and an empty one still writes an empty Reports list.
            foreach (var r in reports)
            {
                reportsElement.AddMessage(r);
            }
            AddMessage(ReportTags.Reports, reportsElement);

            // Reports is built from the list element rather than from the argument, so it matches
            // what a receiver would decode.
            Reports = reportsElement.Value.Select(ReportInfoMessage.Convert).ToList();
        }

        public GetFinishedReportSuccess(Message message) : base(message)
        {
            if (HasTag(ReportTags.CreateTime))
                CreateDateTime = GetElement<DateTimeElement>(ReportTags.CreateTime).Value;

            Reports = GetElement<ListElement>(ReportTags.Reports).Value.Select(ReportInfoMessage.Convert).ToList();
        }

        public static GetFinishedReportSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.GetFinishedReportSuccess)
                return new GetFinishedReportSuccess(message);

            return null;
        }

    }
}
