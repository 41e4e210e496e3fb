/*
 * Holds one display channel on a display server for a single exam file. The constructor picks the
 * file, opens its own ClientLeaf to that server and asks it to open a channel. The reply gives the
 * image count, the probe data and, for the third-party vid kind, extended data. Frames are then
 * fetched by index and written to the cache folder, where GetImageData reads them back; a frame
 * already on disk is reused unless forced. Dispose asks the server to close the channel and always
 * closes the leaf this class created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Display;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Opens a channel on the display server for the exam image's file of the chosen quality (or
    /// its first file) and keeps the downloaded frames as files in the cache folder, named after
    /// the file token and the frame index.
    /// </summary>
    internal class DisplayChannel : IDisplayChannel
    {
        /// <summary>
        /// Created and owned by this instance in LeafMode.Single, so Dispose closes it.
        /// </summary>
        private readonly ClientLeaf _displayLeaf;
        private readonly string _cacheFolder;
        private readonly string _fileToken;
        /// <summary>
        /// Set from whichever success reply the constructor accepts; a constructed channel always
        /// has the value the server returned.
        /// </summary>
        private readonly string _channelId;

        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;

        public event EventHandler<DownloadImageIndexArgs> ImageAchieved;

        public ExamData ExamData { get; }

        public ImageQuality ImageQuality { get; }

        public int ImageCount { get; }

        /// <summary>
        /// Can turn false after construction if the leaf goes offline.
        /// </summary>
        public bool IsConnected => _displayLeaf.Online && _channelId != null;

        public AlsarenProbe AlsarenProbe { get; }

        public byte[] ExtendedData { get; }

        /// <summary>
        /// Throws when the display server does not open the channel.
        /// </summary>
        public DisplayChannel(ClientLeaf clientLeaf, string cacheFolder, ExamData examData, ImageQuality imageQuality, ITcpCreator displayServer)
        {
            ExamData = examData;
            ImageQuality = imageQuality;
            _cacheFolder = cacheFolder;
            // With High and Low files, asking for Low gives the Low file. Asking for a quality no
            // file has gives the first file. With no files the token is null, and the channel
            // request is sent with a null token.
            var file = examData.Files.FirstOrDefault(f => f.ImageQuality == imageQuality) ?? examData.Files.FirstOrDefault();
            _fileToken = file?.FileTokenString;
            // CreateDirectory does nothing when the folder already exists, so several channels can
            // share one cache folder.
            Directory.CreateDirectory(cacheFolder);
            _displayLeaf = new ClientLeaf(new LeafIdContext(), LeafMode.Single, displayServer);
            var response = _displayLeaf.Send(new CreateDisplayChannelRequest(examData.DataType, _fileToken), 10000);
            // The third-party reply is checked first. Only that kind fills ExtendedData, which
            // stays null otherwise.
            var thirdVid = CreateThridVidDisplayChannelSuccess.Convert(response);
            if (thirdVid != null)
            {
                _channelId = thirdVid.ChannelId;
                ImageCount = thirdVid.ImageCount;
                AlsarenProbe = AlsarenProbe.FromBytes(thirdVid.BasicData.GetBytes());
                ExtendedData = thirdVid.ExtendedData.GetBytes();
                return;
            }
            var result = CreateDisplayChannelSuccess.Convert(response);
            if (result == null)
            {
                // The leaf is closed before throwing, because a failed constructor leaves no
                // object to Dispose.
                _displayLeaf.Close();
                throw new InvalidOperationException($"Create display channel for {examData.Id} failed");
            }
            _channelId = result.ChannelId;
            ImageCount = result.ImageCount;
            AlsarenProbe = AlsarenProbe.FromBytes(result.BasicData.GetBytes());
        }

        public void DownloadImageData(int index, bool force)
        {
            var path = GetImagePath(index);
            // force fetches the frame again even when cached. ImageAchieved is raised both after a
            // download and for a cached frame.
            if (force || !File.Exists(path))
            {
                var result = GetImageSuccess.Convert(_displayLeaf.Send(new GetImageRequest(_channelId, index), 10000));
                if (result == null)
                {
                    // The exception ends a DownloadImageDatas loop at this index; frames already
                    // written stay in the cache.
                    throw new InvalidOperationException($"Get image {index} of {ExamData.Id} failed");
                }
                File.WriteAllBytes(path, result.ImageData);
            }
            ImageAchieved?.Invoke(this, new DownloadImageIndexArgs(index));
        }

        public void DownloadImageDatas()
        {
            DownloadImageDatas(Enumerable.Range(0, ImageCount));
        }

        public void DownloadImageDatas(IEnumerable<int> indexes)
        {
            var list = indexes.ToList();
            for (var i = 0; i < list.Count; i++)
            {
                DownloadImageData(list[i], false);
                // Progress is the share of indexes handled: four indexes give 0.25, 0.5, 0.75 and
                // 1.0. An empty list raises nothing.
                DownloadProgressChanged?.Invoke(this, new DownloadProgressEventArgs((double)(i + 1) / list.Count));
            }
        }

        public byte[] GetImageData(int index)
        {
            var path = GetImagePath(index);
            // Null means the frame is not in the cache; nothing is downloaded here.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private string GetImagePath(int index)
        {
            // Slashes are replaced so the token cannot create subfolders: token "a/b" and index 3
            // give "a_b_3", and a null token gives "_3".
            return Path.Combine(_cacheFolder, $"{_fileToken?.Replace('/', '_')}_{index}");
        }

        public void Dispose()
        {
            try
            {
                // The close request is sent only while the leaf is online. The finally block
                // closes the leaf even if that send throws.
                if (_displayLeaf.Online)
                {
                    _displayLeaf.Send(new CloseDisplayChannelRequest(_channelId), 10000);
                }
            }
            finally
            {
                _displayLeaf.Close();
            }
        }
    }
}
