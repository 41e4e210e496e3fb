/*
 * Returns a list of new-format report info messages packed into one list element under
 * ReportTags.Reports, and unpacks that element on receipt.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class NewGetReportsSuccess : DictionaryMessage
    {
        public IReadOnlyList<NewReportInfoMessage> Reports { get; }

        public NewGetReportsSuccess(IEnumerable<NewReportInfoMessage> reports) :
            base(ReportTags.NewGetReportsSuccess)
        {
            var reportsElement = new ListElement();
            // A null sequence throws here, and an empty one writes an empty list and leaves
            // Reports empty.
            foreach (var r in reports)
            {
                reportsElement.AddMessage(r);
            }
            AddMessage(ReportTags.Reports, reportsElement);

            // Reports comes from the list element through NewReportInfoMessage.Convert, the same
            // path as decoding, so sender and receiver see the same contents.
            Reports = reportsElement.Value.Select(NewReportInfoMessage.Convert).ToList();
        }

        public NewGetReportsSuccess(Message message) :
            base(message)
        {
            Reports = GetElement<ListElement>(ReportTags.Reports).Value.Select(NewReportInfoMessage.Convert).ToList();
        }

        public static NewGetReportsSuccess Convert(Message message)
        {
            if (message.Tag == ReportTags.NewGetReportsSuccess)
                return new NewGetReportsSuccess(message);

            return null;
        }

    }
}
