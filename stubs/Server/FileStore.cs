// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Concurrent;

namespace miviVel.Server
{
    /// <summary>
    /// The storage server's files, by file token.
    /// </summary>
    public class FileStore
    {
        private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();

        public void Put(string fileToken, byte[] content)
        {
            _files[fileToken] = content;
        }

        /// <summary>
        /// Stores the content under a new token and returns it.
        /// </summary>
        public string Add(byte[] content)
        {
            var fileToken = Guid.NewGuid().ToString("N");
            Put(fileToken, content);
            return fileToken;
        }

        /// <summary>
        /// The token may be the file's own or the upload's "host:port/file".
        /// </summary>
        public byte[] Get(string fileToken)
        {
            byte[] content;
            return _files.TryGetValue(fileToken.Substring(fileToken.LastIndexOf('/') + 1), out content) ? content : null;
        }
    }
}
