/*
 * Sends bytes to be stored under the StoreFile tag, together with an index and a count that
 * default to 0 and 1, each written as a tagged element. Convert checks the tag and then calls the
 * message constructor, which is public here, to read all three back.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class StoreFileRequest : DictionaryMessage
    {
        public IBuffer FileData { get; }

        public int Index { get; }

        public int Count { get; }

        public StoreFileRequest(IBuffer fileData, int index = 0, int count = 1)
            : base(StorageTags.StoreFile)
        {
            FileData = fileData;

            AddMessage(StorageTags.FileData, new BufferElement(fileData));

            Index = index;

            // Index and Count are written from the properties just assigned, so property and
            // element always hold the same value; for example, new StoreFileRequest(data) sends
            // Index 0 and Count 1.
            AddMessage(StorageTags.Index, new IntegerElement(Index));

            Count = count;

            AddMessage(StorageTags.Count, new IntegerElement(Count));
        }

        public StoreFileRequest(Message message)
            : base(message)
        {
            FileData = GetElement<BufferElement>(StorageTags.FileData).Value;
            Index = GetElement<IntegerElement>(StorageTags.Index).Value;
            Count = GetElement<IntegerElement>(StorageTags.Count).Value;

        }

        public static StoreFileRequest Convert(Message message)
        {
            if (message.Tag != StorageTags.StoreFile)
            {
                return null;
            }

            return new StoreFileRequest(message);
        }
    }
}
