/*
 * Asks for the report storage server. The message has no payload, so only its
 * ReportTags.GetStorageServer tag matters, and Convert returns null for any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportStorageServerRequest: DictionaryMessage
    {
        public GetReportStorageServerRequest() : base(ReportTags.GetStorageServer)
        {
        }

        public GetReportStorageServerRequest(Message message) : base(message)
        {
        }

        public static GetReportStorageServerRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.GetStorageServer)
                return new GetReportStorageServerRequest(message);

            return null;
        }
    }
}
