using Alsaren.IUS.Common.Transfer;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// One part of a reply that comes in parts: part Index of Count.
    /// </summary>
    public class SendResult
    {
        public Message Result { get; }

        public int Index { get; }

        public int Count { get; }

        public SendResult(Message result, int index, int count)
        {
            Result = result;
            Index = index;
            Count = count;
        }
    }
}
