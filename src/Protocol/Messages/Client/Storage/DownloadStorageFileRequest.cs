/*
 * Requests a block of a stored file, identified by token and starting at a position, under the
 * DownloadStorageFileRequest tag. Convert checks the tag and then the private constructor reads
 * the fields back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class DownloadStorageFileRequest : ClientRequestMessage
    {
        public int BlockSize { get; set; }

        public int FilePosition { get; }

        public string FileToken { get; }

        public DownloadStorageFileRequest(string fileToken, int filePosition, int blockSize)
            : base(StorageTags.DownloadStorageFileRequest)
        {
            FilePosition = filePosition;

            FileToken = fileToken;

            BlockSize = blockSize;

            AddMessage(StorageTags.FilePosition, new IntegerElement(filePosition));
            AddMessage(StorageTags.FileToken, new StringElement(fileToken));
            // The block size is written under the FileSize tag and read back from that same tag,
            // so both sides must treat FileSize in this message as the block length; for example,
            // blockSize 4096 decodes as BlockSize 4096.
            AddMessage(StorageTags.FileSize, new IntegerElement(blockSize));
        }

        private DownloadStorageFileRequest(Message message)
            : base(message)
        {
            FileToken = GetElement<StringElement>(StorageTags.FileToken).Value;
            BlockSize = GetElement<IntegerElement>(StorageTags.FileSize).Value;
            FilePosition = GetElement<IntegerElement>(StorageTags.FilePosition).Value;
        }

        public static DownloadStorageFileRequest Convert(Message message)
        {
            if (message.Tag != StorageTags.DownloadStorageFileRequest)
            {
                return null;
            }

            return new DownloadStorageFileRequest(message);
        }
    }
}
