/*
 * Carries the storage server address as one string element, written by the public constructor and
 * read back by the private one, which Convert calls only when the message tag matches.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// The storage server's "host:port" answering GetStorageServerRequest.
    /// </summary>
    internal class GetStorageServerResult : DictionaryMessage
    {
        public string ServerUrl { get; }

        public GetStorageServerResult(string serverUrl) : base(ChatTags.GetStorageServerResult)
        {
            ServerUrl = serverUrl;
            AddMessage(ChatTags.StorageServerUrl, new StringElement(serverUrl));
        }

        private GetStorageServerResult(Message message) : base(message)
        {
            ServerUrl = GetElement<StringElement>(ChatTags.StorageServerUrl).Value;
        }

        /// <summary>
        /// A mismatched tag yields null, so a caller can test any incoming message with this.
        /// </summary>
        public static GetStorageServerResult Convert(Message message)
        {
            return message.Tag == ChatTags.GetStorageServerResult ? new GetStorageServerResult(message) : null;
        }
    }
}
