/*
 * Returns a list of report info messages. The sending side packs them into one list element under
 * ReportTags.Reports, and the receiving side unpacks that element.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportsSuccess: DictionaryMessage
    {
        public IReadOnlyList<ReportInfoMessage> Reports { get; }

        /// <summary>
        /// 报告列表
        /// </summary>
        /// <param name="reports"></param>
        public GetReportsSuccess(IEnumerable<ReportInfoMessage> reports) : base(ReportTags.GetReportsSuccess)
        {
            var reportsElement = new ListElement();
            // An empty sequence gives an empty list element and an empty Reports, and a null
            // sequence throws at this loop.
            foreach (var r in reports)
            {
                reportsElement.AddMessage(r);
            }
            AddMessage(ReportTags.Reports, reportsElement);

            // Reports is rebuilt from the list element, as the decoding constructor does, so both
            // sides fill it the same way.
            Reports = reportsElement.Value.Select(ReportInfoMessage.Convert).ToList();
        }

        public GetReportsSuccess(Message message)
            : base(message)
        {
            Reports = GetElement<ListElement>(ReportTags.Reports).Value.Select(ReportInfoMessage.Convert).ToList();
        }

        public static GetReportsSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.GetReportsSuccess)
                return new GetReportsSuccess(message);

            return null;
        }

    }
}
