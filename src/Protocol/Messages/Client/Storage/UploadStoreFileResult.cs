/*
 * Returns an upload info message as the result under the UploadStoreFileResult tag, nesting it the
 * same way the request does. Convert checks the outer tag, and the private constructor rebuilds
 * the inner message through ClientUploadStorageFileInfoMessage.Convert, so both sides share one
 * field layout.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.IO;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class UploadStoreFileResult : DictionaryMessage
    {
        public ClientUploadStorageFileInfoMessage ClientUploadStorageFileInfoMessage { get; }

        public UploadStoreFileResult(ClientUploadStorageFileInfoMessage clientUploadStorageFileInfoMessage)
            : base(StorageTags.UploadStoreFileResult)
        {
            ClientUploadStorageFileInfoMessage = clientUploadStorageFileInfoMessage;
            AddMessage(clientUploadStorageFileInfoMessage);
        }

        private UploadStoreFileResult(Message message)
            : base(message)
        {
            ClientUploadStorageFileInfoMessage = ClientUploadStorageFileInfoMessage.Convert(GetMessage(StorageTags.UploadStorageFileInfoMessage));
        }

        public static UploadStoreFileResult Convert(Message message)
        {
            if (message.Tag != StorageTags.UploadStoreFileResult)
            {
                return null;
            }

            return new UploadStoreFileResult(message);
        }
    }
}
