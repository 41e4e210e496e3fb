using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;

namespace Alsaren.miviVel.Common.Storage
{
    /// <summary>
    /// Moves files to and from a storage server in blocks, each call over its own single-mode leaf.
    /// A download larger than 4 MB, or one given a file path, is written to a file and comes back
    /// as a FileBuffer; a smaller one comes back as a ByteBuffer.
    /// </summary>
    public static class StorageHelper
    {
        private const int BlockSize = 512 * 1024;
        private const int MemoryLimit = 4 * 1024 * 1024;

        /// <summary>
        /// progress gets the share downloaded, from 0 to 1. A timeout of null or 0 means the
        /// leaf's default. Throws when the server does not send the file.
        /// </summary>
        public static IBuffer GetFile(ITcpCreator tcpCreator, string fileToken, string filePath = null, Action<double> progress = null, int? timeout = null)
        {
            var leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Single, tcpCreator);
            Stream target = new MemoryStream();
            string targetPath = null;
            try
            {
                var position = 0;
                int fileSize;
                do
                {
                    var request = new DownloadStorageFileRequest(fileToken, position, BlockSize);
                    var result = DownloadStorageFileResult.Convert(leaf.Send(request, timeout ?? 0));
                    if (result == null)
                    {
                        throw new InvalidOperationException($"Download file {fileToken} failed");
                    }
                    fileSize = result.FileSize;
                    if (position == 0 && (filePath != null || fileSize > MemoryLimit))
                    {
                        target.Dispose();
                        targetPath = filePath ?? Path.GetTempFileName();
                        target = File.Create(targetPath);
                    }
                    BufferSaver.Save(result.FileData, target);
                    // On disk before the progress tells of it: a caller may read the file at 1.
                    target.Flush();
                    position += result.FileData.Size;
                    progress?.Invoke(fileSize == 0 ? 1 : (double)position / fileSize);
                    if (result.FileData.Size == 0)
                    {
                        break;
                    }
                }
                while (position < fileSize);
                if (targetPath == null)
                {
                    return new ByteBuffer(((MemoryStream)target).ToArray());
                }
            }
            finally
            {
                target.Dispose();
                leaf.Close();
            }
            return new FileBuffer(targetPath);
        }

        public static Task<IBuffer> GetFileAsync(ITcpCreator tcpCreator, string fileToken, string filePath = null, Action<double> progress = null, int? timeout = null)
        {
            return Task.Run(() => GetFile(tcpCreator, fileToken, filePath, progress, timeout));
        }

        /// <summary>
        /// Returns the new file's token, or null when the server refused a block.
        /// </summary>
        public static string UploadFile(ITcpCreator tcpCreator, string filePath, string accountId, Action<double> progress)
        {
            return Upload(tcpCreator, File.ReadAllBytes(filePath), accountId, progress, null);
        }

        /// <summary>
        /// Returns the new file's token, or null when the server refused a block or the upload
        /// was cancelled.
        /// </summary>
        public static Task<string> UploadFileAsync(ITcpCreator tcpCreator, byte[] data, string accountId, Action<double> progress, CancellationTokenSource cancelTokenSource)
        {
            return Task.Run(() => Upload(tcpCreator, data, accountId, progress, cancelTokenSource));
        }

        private static string Upload(ITcpCreator tcpCreator, byte[] data, string accountId, Action<double> progress, CancellationTokenSource cancelTokenSource)
        {
            var leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Single, tcpCreator);
            try
            {
                string fileMd5;
                using (var md5 = MD5.Create())
                {
                    fileMd5 = BitConverter.ToString(md5.ComputeHash(data)).Replace("-", string.Empty);
                }
                var id = Guid.NewGuid().ToString("N");
                var fileToken = string.Empty;
                var position = 0;
                do
                {
                    if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
                    {
                        return null;
                    }
                    var count = Math.Min(BlockSize, data.Length - position);
                    var block = new byte[count];
                    Buffer.BlockCopy(data, position, block, 0, count);
                    var info = new ClientUploadStorageFileInfoMessage(new ByteBuffer(block), id, fileMd5, accountId, data.Length, position, fileToken, string.Empty);
                    var result = UploadStoreFileResult.Convert(leaf.Send(new UploadStoreFileRequest(info)));
                    if (result?.ClientUploadStorageFileInfoMessage == null)
                    {
                        return null;
                    }
                    fileToken = result.ClientUploadStorageFileInfoMessage.FileToken;
                    position += count;
                    progress?.Invoke(data.Length == 0 ? 1 : (double)position / data.Length);
                }
                while (position < data.Length);
                return fileToken;
            }
            finally
            {
                leaf.Close();
            }
        }
    }
}
