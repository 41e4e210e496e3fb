/*
 * Wraps the server address returned for a display server URL request in a single ServerUrl string
 * element. The public constructor writes it, and Convert rebuilds the object from a received
 * message only when its tag is GetDisplayServerUrlResult, returning null otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Service
{
    /// <summary>
    /// The server's "host:port" answering GetDisplayServerUrlRequest.
    /// </summary>
    internal class GetDisplayServerUrlResult : DictionaryMessage
    {
        public string ServerUrl { get; }

        public GetDisplayServerUrlResult(string serverUrl)
            : base(RemedicalTags.GetDisplayServerUrlResult)
        {
            ServerUrl = serverUrl;
            AddMessage(RemedicalTags.ServerUrl, new StringElement(serverUrl));
        }

        private GetDisplayServerUrlResult(Message message)
            : base(message)
        {
            ServerUrl = GetElement<StringElement>(RemedicalTags.ServerUrl).Value;
        }

        public static GetDisplayServerUrlResult Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetDisplayServerUrlResult ? new GetDisplayServerUrlResult(message) : null;
        }
    }
}
