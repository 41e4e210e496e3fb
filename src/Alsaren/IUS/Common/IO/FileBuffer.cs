/*
 * Serves a buffer's bytes straight from a file, opening it anew for each read and leaving deletion
 * to the caller.
 */
using System.IO;

namespace Alsaren.IUS.Common.IO
{
    /// <summary>
    /// A buffer whose bytes stay in a (temporary) file until read.
    /// </summary>
    public class FileBuffer : IBuffer
    {
        private readonly string _filePath;

        public int Size
        {
            // Asks the file system on each call, so the size follows later changes to the file.
            get { return (int)new FileInfo(_filePath).Length; }
        }

        public FileBuffer(string filePath)
        {
            _filePath = filePath;
        }

        public byte[] GetBytes()
        {
            return File.ReadAllBytes(_filePath);
        }

        public byte[] ReadBytes(int offset, int count)
        {
            var bytes = new byte[count];
            using (var stream = File.OpenRead(_filePath))
            {
                stream.Position = offset;
                // Throws EndOfStreamException when fewer than count bytes lie after offset.
                stream.ReadExactly(bytes, 0, count);
            }
            return bytes;
        }

        public void DeleteFile()
        {
            File.Delete(_filePath);
        }
    }
}
