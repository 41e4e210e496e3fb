// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// The address of the storage server (this stand-in itself), the upload of files to it in
    /// blocks (a file gets its token, "host:port/file", once its last block is in) and files
    /// fetched by name.
    /// </summary>
    public class StorageUploadHandlers
    {
        private readonly CloudServer _server;
        private readonly ConcurrentDictionary<string, MemoryStream> _uploads = new ConcurrentDictionary<string, MemoryStream>();

        public StorageUploadHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[ChatTags.GetStorageServer.Id] = GetStorageServer;
            _server.Handlers[StorageTags.UploadStoreFileRequest.Id] = Upload;
            _server.Handlers[StorageTags.GetFiles.Id] = GetFiles;
        }

        /// <summary>
        /// The files by name, in the order asked; all must be there.
        /// </summary>
        private Message GetFiles(ServerConnection connection, Message message)
        {
            var request = GetFilesRequest.Convert(message);
            var files = request.FileTokens.Select(name => _server.Files.Get(name)).ToList();
            if (files.Any(f => f == null))
            {
                return new ErrorResult(CloudServer.ErrorCode, "No such file");
            }
            return new GetFilesSuccess(files.Select(f => (IBuffer)new ByteBuffer(f)));
        }

        private Message GetStorageServer(ServerConnection connection, Message message)
        {
            return new GetStorageServerResult($"127.0.0.1:{_server.Port}");
        }

        /// <summary>
        /// The blocks of one file share its Id and come in order of their position.
        /// </summary>
        private Message Upload(ServerConnection connection, Message message)
        {
            var info = UploadStoreFileRequest.Convert(message).ClientUploadStorageFileInfoMessage;
            var upload = _uploads.GetOrAdd(info.Id, id => new MemoryStream());
            if (upload.Length != info.FilePosition)
            {
                MemoryStream dropped;
                _uploads.TryRemove(info.Id, out dropped);
                return new ErrorResult(CloudServer.ErrorCode, $"Block of {info.Id} out of order");
            }
            var block = info.FileData.GetBytes();
            upload.Write(block, 0, block.Length);
            var fileToken = string.Empty;
            if (upload.Length >= info.FileSize)
            {
                MemoryStream done;
                _uploads.TryRemove(info.Id, out done);
                fileToken = $"127.0.0.1:{_server.Port}/{_server.Files.Add(upload.ToArray())}";
            }
            return new UploadStoreFileResult(new ClientUploadStorageFileInfoMessage(new ByteBuffer(new byte[0]), info.Id, info.FileMd5, info.AccountId,
                info.FileSize, info.FilePosition, fileToken, string.Empty));
        }
    }
}
