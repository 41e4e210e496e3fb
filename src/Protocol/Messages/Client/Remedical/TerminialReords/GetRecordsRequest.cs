/*
 * Builds and reads the paged request for terminal records tagged GetTerminalRecords. The request
 * carries a user id and a record filter beside the page index and page size that GetListRequest
 * handles. The page index defaults to 0 and the page size to 50.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class GetRecordsRequest : GetListRequest
    {
        public GetRecordsRequest(string userId, RecordFilterMessage filter, int pageIndex = 0, int pageSize = 50) :
            base(pageIndex, pageSize, RemedicalTags.GetTerminalRecords)
        {
            Filter = filter;
            // The filter is added as a nested message with no tag given here; the parsing
            // constructor finds it under RemedicalTags.RecordFilter and passes it to
            // RecordFilterMessage.Convert.
            AddMessage(filter);
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private GetRecordsRequest(Message message) : base(message)
        {
            Filter = RecordFilterMessage.Convert(GetMessage(RemedicalTags.RecordFilter));
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public RecordFilterMessage Filter { get; }
        public string UserId { get; set; }

        /// <summary>
        /// Any tag other than GetTerminalRecords yields null.
        /// </summary>
        public static new GetRecordsRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.GetTerminalRecords)
                return new GetRecordsRequest(message);
            return null;
        }
    }
}
