/*
 * Holds the server address sent back for a terminal-data target URL request, as a dictionary
 * message with a single ServerUrl string element. The public constructor writes that element and
 * the private one reads it back. Convert returns null for any message whose tag is not
 * GetTerminalDataTargetUrlResult.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Service.DeviceDatas
{
    /// <summary>
    /// The server's "host:port" answering GetTerminalDataTargetUrlRequest.
    /// </summary>
    internal class GetTerminalDataTargetUrlResult : DictionaryMessage
    {
        public string ServerUrl { get; }

        public GetTerminalDataTargetUrlResult(string serverUrl)
            : base(RemedicalTags.GetTerminalDataTargetUrlResult)
        {
            ServerUrl = serverUrl;
            AddMessage(RemedicalTags.ServerUrl, new StringElement(serverUrl));
        }

        private GetTerminalDataTargetUrlResult(Message message)
            : base(message)
        {
            ServerUrl = GetElement<StringElement>(RemedicalTags.ServerUrl).Value;
        }

        public static GetTerminalDataTargetUrlResult Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetTerminalDataTargetUrlResult ? new GetTerminalDataTargetUrlResult(message) : null;
        }
    }
}
