/*
 * Exception with a fixed message about failing to reach the server.
 */
using System;

namespace Alsaren.IUS.Common.Network
{
    public class CanNotConnectException : Exception
    {
        public CanNotConnectException()
            : base("Can not connect to the server.")
        {
        }
    }
}
