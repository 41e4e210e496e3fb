// Part of the stand-in for the cloud server (see Program.cs).
using System;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// The storage server: hands out the files of server.Files in blocks. It listens on the same
    /// address as the rest of the stand-in.
    /// </summary>
    public class StorageHandlers
    {
        private readonly CloudServer _server;

        public StorageHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[StorageTags.DownloadStorageFileRequest.Id] = Download;
        }

        /// <summary>
        /// The block of at most BlockSize bytes from FilePosition; past the end the block is empty.
        /// </summary>
        private Message Download(ServerConnection connection, Message message)
        {
            var request = DownloadStorageFileRequest.Convert(message);
            var content = _server.Files.Get(request.FileToken);
            if (content == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No file {request.FileToken}");
            }
            var position = Math.Min(request.FilePosition, content.Length);
            var block = new byte[Math.Min(request.BlockSize, content.Length - position)];
            Buffer.BlockCopy(content, position, block, 0, block.Length);
            return new DownloadStorageFileResult(new ByteBuffer(block), request.FileToken, content.Length);
        }
    }
}
