using System;

namespace Alsaren.IUS.Common.Network
{
    /// <summary>
    /// The server answered with data that could not be used; the message names what was asked.
    /// </summary>
    public class ErrorDataException : Exception
    {
        public ErrorDataException(string message)
            : base(message)
        {
        }
    }
}
