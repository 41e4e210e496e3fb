using System;

namespace Alsaren.IUS.Common.Network
{
    /// <summary>
    /// A request was sent on a leaf that is not connected, or its link dropped before the reply.
    /// </summary>
    public class NotConnectedException : Exception
    {
        public NotConnectedException(string message)
            : base(message)
        {
        }
    }
}
