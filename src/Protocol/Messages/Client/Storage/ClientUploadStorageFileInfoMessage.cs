/*
 * Describes one piece of a file being uploaded to storage under the UploadStorageFileInfoMessage
 * tag: its bytes, id, MD5 text, account, size, position, token and cache file name. The public
 * constructor writes every field as a tagged element, and Convert checks the tag before the
 * private constructor reads the same eight tags back. The upload request and result types embed
 * this message and decode it through Convert.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class ClientUploadStorageFileInfoMessage : DictionaryMessage
    {
        public IBuffer FileData { get; }

        public string FileMd5 { get; }

        public string AccountId { get; }

        public int FileSize { get; }

        public int FilePosition { get; }

        public string FileToken { get; }

        /// <summary>
        /// Id and CacheFileName have setters, but the elements are written once in the constructor,
        /// so assigning them later changes only the property, not the encoded message.
        /// </summary>
        public string CacheFileName { get; set; }

        public string Id { get; set; }


        public ClientUploadStorageFileInfoMessage(IBuffer fileData, string id, string fileMd5, string accountId, int fileSize, int filePosition, string fileToken, string cacheFileName)
            : base(StorageTags.UploadStorageFileInfoMessage)
        {
            Id = id;

            FileMd5 = fileMd5;

            AccountId = accountId;

            FileSize = fileSize;

            FilePosition = filePosition;

            FileToken = fileToken;

            CacheFileName = cacheFileName;

            // A null buffer is replaced by an empty one, so FileData and its element are never
            // null when built here and the receiver always finds a FileData entry.
            if (fileData == null)
            {
                fileData = new ByteBuffer(new byte[0]);
            }
            FileData = fileData;

            AddMessage(StorageTags.FileData, new BufferElement(fileData));
            AddMessage(StorageTags.Id, new StringElement(id));
            AddMessage(StorageTags.FileMd5, new StringElement(fileMd5));
            AddMessage(StorageTags.AccountId, new StringElement(accountId));
            AddMessage(StorageTags.FileSize, new IntegerElement(fileSize));
            AddMessage(StorageTags.FilePosition, new IntegerElement(filePosition));
            AddMessage(StorageTags.FileToken, new StringElement(fileToken));
            AddMessage(StorageTags.CacheFileName, new StringElement(cacheFileName));
        }

        private ClientUploadStorageFileInfoMessage(Message message)
            : base(message)
        {
            FileData = GetElement<BufferElement>(StorageTags.FileData).Value;

            Id = GetElement<StringElement>(StorageTags.Id).Value;

            FileMd5 = GetElement<StringElement>(StorageTags.FileMd5).Value;

            AccountId = GetElement<StringElement>(StorageTags.AccountId).Value;

            FileSize = GetElement<IntegerElement>(StorageTags.FileSize).Value;

            FilePosition = GetElement<IntegerElement>(StorageTags.FilePosition).Value;

            FileToken = GetElement<StringElement>(StorageTags.FileToken).Value;

            CacheFileName = GetElement<StringElement>(StorageTags.CacheFileName).Value;
        }

        public static ClientUploadStorageFileInfoMessage Convert(Message message)
        {
            if (message.Tag == StorageTags.UploadStorageFileInfoMessage)
            {
                return new ClientUploadStorageFileInfoMessage(message);
            }

            return null;
        }
    }
}
