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
    }
}
