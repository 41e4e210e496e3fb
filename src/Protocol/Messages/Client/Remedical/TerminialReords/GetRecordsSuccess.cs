/*
 * Builds and reads the successful reply to GetTerminalRecords. The reply holds a total count
 * passed to GetListSuccess, a list of ExamRecordMessage items, and a last update time. Both
 * constructors expose the records the same way, by running each element of the list through
 * ExamRecordMessage.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class GetRecordsSuccess : GetListSuccess
    {
        public GetRecordsSuccess(int totalCount, IEnumerable<ExamRecordMessage> records, DateTime lastUpdateDateTime) :
            base(totalCount, RemedicalTags.GetTerminalRecordsSuccess)
        {
            var recordsElement = new ListElement();
            foreach (var r in records)
            {
                recordsElement.AddMessage(r);
            }
            // TerminalRecords is derived from the list element rather than from the records
            // argument; an item with a tag other than TerminalRecord would become a null entry,
            // since Convert returns null.
            TerminalRecords = recordsElement.Value.Select(item => ExamRecordMessage.Convert(item)).ToList();
            LastUpdateDateTime = lastUpdateDateTime;
            AddMessage(RemedicalTags.TerminalRecords, recordsElement);
            AddMessage(RemedicalTags.LastUpdateDateTime, new DateTimeElement(lastUpdateDateTime));
        }

        private GetRecordsSuccess(Message message) : base(message)
        {
            // ExamRecordMessage.Convert accepts any TerminalRecord-tagged item, including ones
            // built by ExamRecord1Message; their carotid flag is not exposed here.
            TerminalRecords = GetElement<ListElement>(RemedicalTags.TerminalRecords).Value.
                Select(item => ExamRecordMessage.Convert(item)).ToList();
            LastUpdateDateTime = GetElement<DateTimeElement>(RemedicalTags.LastUpdateDateTime).Value;
        }

        public DateTime LastUpdateDateTime { get; }
        public IReadOnlyList<ExamRecordMessage> TerminalRecords { get; }

        public static new GetRecordsSuccess Convert(Message message)
        {
            if (message.Tag == RemedicalTags.GetTerminalRecordsSuccess)
                return new GetRecordsSuccess(message);
            return null;
        }
    }
}
