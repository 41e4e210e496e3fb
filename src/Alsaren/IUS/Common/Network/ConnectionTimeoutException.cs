using System;

namespace Alsaren.IUS.Common.Network
{
    /// <summary>
    /// No reply came to a request within its timeout.
    /// </summary>
    public class ConnectionTimeoutException : Exception
    {
        public ConnectionTimeoutException(string message)
            : base(message)
        {
        }
    }
}
