/*
 * Builds and reads the paged request for terminal records tagged GetTerminalRecords1. The request
 * carries a user id and a record filter on top of the page index and page size passed to
 * GetListRequest. The page index defaults to 0 and the page size to 50.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class GetRecords1Request : GetListRequest
    {
        public GetRecords1Request(string userId, RecordFilterMessage filter, int pageIndex = 0, int pageSize = 50) :
            base(pageIndex, pageSize, RemedicalTags.GetTerminalRecords1)
        {
            Filter = filter;
            // The filter is added as a nested message without an explicit tag here, while the
            // parsing constructor looks it up under RemedicalTags.RecordFilter and hands it to
            // RecordFilterMessage.Convert.
            AddMessage(filter);
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private GetRecords1Request(Message message) : base(message)
        {
            Filter = RecordFilterMessage.Convert(GetMessage(RemedicalTags.RecordFilter));
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public RecordFilterMessage Filter { get; }
        public string UserId { get; set; }

        /// <summary>
        /// Returns null for any tag other than GetTerminalRecords1.
        /// </summary>
        public static new GetRecords1Request Convert(Message message)
        {
            if (message.Tag == RemedicalTags.GetTerminalRecords1)
                return new GetRecords1Request(message);
            return null;
        }
    }
}
