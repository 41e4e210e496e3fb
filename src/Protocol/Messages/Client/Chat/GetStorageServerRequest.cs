using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// Asks for the storage server that keeps chat files and other account files.
    /// </summary>
    internal class GetStorageServerRequest : ClientRequestMessage
    {
        public GetStorageServerRequest() : base(ChatTags.GetStorageServer)
        {
        }

        private GetStorageServerRequest(Message message) : base(message)
        {
        }

        public static GetStorageServerRequest Convert(Message message)
        {
            return message.Tag == ChatTags.GetStorageServer ? new GetStorageServerRequest(message) : null;
        }
    }
}
