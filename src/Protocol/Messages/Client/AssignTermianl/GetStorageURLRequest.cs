/*
 * Client request with no payload: its GetStorageURLRequest tag alone asks for the storage URL.
 * Convert returns null for messages with any other tag.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    internal class GetStorageURLRequest : ClientRequestMessage
    {
        
        public GetStorageURLRequest()
            : base(AssignTerminalTags.GetStorageURLRequest)
        {
            
        }

        private GetStorageURLRequest(Message message)
            : base(message)
        {
        }

        public static new GetStorageURLRequest Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.GetStorageURLRequest
                ? new GetStorageURLRequest(message)
                : null;
        }
    }
}
