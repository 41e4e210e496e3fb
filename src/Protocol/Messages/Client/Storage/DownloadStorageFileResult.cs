/*
 * Returns one downloaded block under the DownloadStorageFileResult tag: the bytes, the file token
 * and a size. Each is written as a tagged element and read back by the private constructor once
 * Convert has matched the tag.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class DownloadStorageFileResult : DictionaryMessage
    {
        public IBuffer FileData { get; }

        public string FileToken { get; }

        public int FileSize { get; }

        public DownloadStorageFileResult(IBuffer fileData, string fileToken, int fileSize)
            : base(StorageTags.DownloadStorageFileResult)
        {
            FileToken = fileToken;
            FileData = fileData;
            FileSize = fileSize;

            AddMessage(StorageTags.FileToken, new StringElement(fileToken));
            AddMessage(StorageTags.FileData, new BufferElement(fileData));
            // The size travels as its own element alongside the bytes, so the receiver reads it
            // directly rather than deriving it from the buffer.
            AddMessage(StorageTags.FileSize, new IntegerElement(fileSize));
        }

        private DownloadStorageFileResult(Message message)
            : base(message)
        {
            FileData = GetElement<BufferElement>(StorageTags.FileData).Value;
            FileToken = GetElement<StringElement>(StorageTags.FileToken).Value;
            FileSize = GetElement<IntegerElement>(StorageTags.FileSize).Value;
        }

        public static DownloadStorageFileResult Convert(Message message)
        {
            if (message.Tag == StorageTags.DownloadStorageFileResult)
            {
                return new DownloadStorageFileResult(message);
            }
    
            return null;
        }
    }
}
