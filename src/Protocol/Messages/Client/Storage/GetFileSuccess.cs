/*
 * Replies to a single-file request with the file's bytes under the GetFileSuccess tag. The only
 * element is FileData, written by the public constructor and read back by the private one after
 * Convert has matched the tag.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class GetFileSuccess : DictionaryMessage
    {
        public IBuffer FileData { get; }

        public GetFileSuccess(IBuffer fileData)
            : base(StorageTags.GetFileSuccess)
        {
            FileData = fileData;

            AddMessage(StorageTags.FileData, new BufferElement(fileData));
        }

        private GetFileSuccess(Message message)
            : base(message)
        {
            FileData = GetElement<BufferElement>(StorageTags.FileData).Value;
        }

        public static GetFileSuccess Convert(Message message)
        {
            if (message.Tag != StorageTags.GetFileSuccess)
            {
                return null;
            }

            return new GetFileSuccess(message);
        }
    }
}
