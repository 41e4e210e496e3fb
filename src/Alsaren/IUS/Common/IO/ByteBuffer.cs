namespace Alsaren.IUS.Common.IO
{
    /// <summary>
    /// A buffer held in memory; it keeps the caller's array.
    /// </summary>
    public class ByteBuffer : IBuffer
    {
        private readonly byte[] _bytes;

        public int Size
        {
            get { return _bytes.Length; }
        }

        public ByteBuffer(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] GetBytes()
        {
            return _bytes;
        }
    }
}
