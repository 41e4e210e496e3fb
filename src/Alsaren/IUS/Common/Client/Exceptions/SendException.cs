using System;

namespace Alsaren.IUS.Common.Client.Exceptions
{
    /// <summary>
    /// Writing a request to the connection failed; the inner exception is the IO error.
    /// </summary>
    public class SendException : Exception
    {
        public SendException(Exception innerException)
            : base("Sending the message failed.", innerException)
        {
        }
    }
}
