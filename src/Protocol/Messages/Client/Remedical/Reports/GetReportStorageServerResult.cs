/*
 * Answers a storage server request with the server URL as a string element under
 * ReportTags.StorageServerUrl. The first constructor writes that key and the second reads it, and
 * Convert returns null unless the message tag is ReportTags.GetStorageServerResult.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports
{
    class GetReportStorageServerResult : DictionaryMessage
    {
        public string ServerUrl { get; }

        public GetReportStorageServerResult(string serverUrl) : base(ReportTags.GetStorageServerResult)
        {
            ServerUrl = serverUrl;
            AddMessage(ReportTags.StorageServerUrl, new StringElement(serverUrl));
        }
        public GetReportStorageServerResult(Message message) : base(message)
        {
            ServerUrl = GetElement<StringElement>(ReportTags.StorageServerUrl).Value;
        }

        public static GetReportStorageServerResult Convert(Message message)
        {
            if (message.Tag == ReportTags.GetStorageServerResult)
                return new GetReportStorageServerResult(message);

            return null;
        }
    }
}
