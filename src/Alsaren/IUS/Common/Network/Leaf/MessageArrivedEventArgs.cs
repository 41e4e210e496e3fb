using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// A message the server pushed; Reply answers it on the same leaf.
    /// </summary>
    public class MessageArrivedEventArgs : EventArgs
    {
        private readonly ClientLeaf _leaf;
        private readonly int _requestId;

        public Message Message { get; }

        public MessageArrivedEventArgs(ClientLeaf leaf, int requestId, Message message)
        {
            _leaf = leaf;
            _requestId = requestId;
            Message = message;
        }

        public void Reply(Message reply)
        {
            _leaf.Reply(_requestId, reply);
        }
    }
}
