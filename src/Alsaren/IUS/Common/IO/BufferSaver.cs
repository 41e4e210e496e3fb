using System.IO;

namespace Alsaren.IUS.Common.IO
{
    public static class BufferSaver
    {
        /// <summary>
        /// Writes all the bytes of the buffer to the stream at its position.
        /// </summary>
        public static void Save(IBuffer buffer, Stream stream)
        {
            var bytes = buffer.GetBytes();
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
