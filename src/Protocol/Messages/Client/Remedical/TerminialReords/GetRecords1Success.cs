/*
 * Builds and reads the successful reply to GetTerminalRecords1. The reply holds a total count
 * handled by GetListSuccess, a list of ExamRecord1Message items, and a last update time. Both
 * constructors expose the records the same way, by running each element of the list through
 * ExamRecord1Message.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class GetRecords1Success : GetListSuccess
    {
        public GetRecords1Success(int totalCount, IEnumerable<ExamRecord1Message> records, DateTime lastUpdateDateTime) :
            base(totalCount, RemedicalTags.GetTerminalRecords1Success)
        {
            var recordsElement = new ListElement();
            foreach (var r in records)
            {
                recordsElement.AddMessage(r);
            }
            // TerminalRecords is taken from the list element, not from the records argument, so
            // any item whose tag is not TerminalRecord would appear as a null entry, because
            // Convert returns null for it.
            TerminalRecords = recordsElement.Value.Select(item => ExamRecord1Message.Convert(item)).ToList();
            LastUpdateDateTime = lastUpdateDateTime;
            AddMessage(RemedicalTags.TerminalRecords, recordsElement);
            AddMessage(RemedicalTags.LastUpdateDateTime, new DateTimeElement(lastUpdateDateTime));
        }

        private GetRecords1Success(Message message) : base(message)
        {
            // Reading the list back uses the same Convert path as the building constructor, so
            // both constructors produce the records property in the same form.
            TerminalRecords = GetElement<ListElement>(RemedicalTags.TerminalRecords).Value.
                Select(item => ExamRecord1Message.Convert(item)).ToList();
            LastUpdateDateTime = GetElement<DateTimeElement>(RemedicalTags.LastUpdateDateTime).Value;
        }

        public DateTime LastUpdateDateTime { get; }
        public IReadOnlyList<ExamRecord1Message> TerminalRecords { get; }

        public static new GetRecords1Success Convert(Message message)
        {
            if (message.Tag == RemedicalTags.GetTerminalRecords1Success)
                return new GetRecords1Success(message);
            return null;
        }
    }
}
