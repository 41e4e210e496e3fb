/*
 * Wraps one upload info message in a client request under the UploadStoreFileRequest tag, adding
 * the inner message as a nested entry. Decoding fetches the nested entry by the
 * UploadStorageFileInfoMessage tag and passes it to that type's Convert, which yields null if the
 * nested tag does not match.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.IO;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class UploadStoreFileRequest : ClientRequestMessage
    {
        public ClientUploadStorageFileInfoMessage ClientUploadStorageFileInfoMessage { get; }

        public UploadStoreFileRequest(ClientUploadStorageFileInfoMessage clientUploadStorageFileInfoMessage)
            : base(StorageTags.UploadStoreFileRequest)
        {
            ClientUploadStorageFileInfoMessage = clientUploadStorageFileInfoMessage;
            AddMessage(clientUploadStorageFileInfoMessage);
        }

        public UploadStoreFileRequest(Message message)
            : base(message)
        {
            ClientUploadStorageFileInfoMessage = ClientUploadStorageFileInfoMessage.Convert(GetMessage(StorageTags.UploadStorageFileInfoMessage));
        }

        public static UploadStoreFileRequest Convert(Message message)
        {
            if (message.Tag != StorageTags.UploadStoreFileRequest)
            {
                return null;
            }

            return new UploadStoreFileRequest(message);
        }
    }
}
