namespace Alsaren.IUS.Common.Network.Tcp
{
    /// <summary>
    /// One connected TCP link that carries frames both ways.
    /// </summary>
    public interface ITcp
    {
        /// <summary>
        /// Writes the whole frame; safe to call from several threads.
        /// </summary>
        void Write(TcpFrame frame);

        /// <summary>
        /// Blocks until a frame arrives. Returns null when the other end closed the link.
        /// </summary>
        TcpFrame Read();

        void Close();
    }
}
