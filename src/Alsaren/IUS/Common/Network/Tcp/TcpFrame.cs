using Alsaren.IUS.Common.Transfer;

namespace Alsaren.IUS.Common.Network.Tcp
{
    /// <summary>
    /// A message on the link with what lets a reply find its request: the request's id, and
    /// whether this is a reply. A request answered in parts gets replies numbered Index 1..Count;
    /// any other frame is part 1 of 1.
    /// </summary>
    public class TcpFrame
    {
        public bool IsReply { get; }

        public int Id { get; }

        public int Index { get; }

        public int Count { get; }

        public Message Message { get; }

        public TcpFrame(bool isReply, int id, int index, int count, Message message)
        {
            IsReply = isReply;
            Id = id;
            Index = index;
            Count = count;
            Message = message;
        }
    }
}
