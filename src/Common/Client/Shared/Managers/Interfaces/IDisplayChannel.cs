using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The frames of one exam image, fetched from the display server one by one into a cache.
    /// </summary>
    public interface IDisplayChannel : IDisposable
    {
        /// <summary>
        /// The share of the frames asked for that is downloaded, from 0 to 1.
        /// </summary>
        event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;

        event EventHandler<DownloadImageIndexArgs> ImageAchieved;

        ExamData ExamData { get; }

        ImageQuality ImageQuality { get; }

        int ImageCount { get; }

        bool IsConnected { get; }

        AlsarenProbe AlsarenProbe { get; }

        byte[] ExtendedData { get; }

        /// <summary>
        /// Downloads the frame unless it is cached already; force downloads it again.
        /// </summary>
        void DownloadImageData(int index, bool force);

        void DownloadImageDatas();

        void DownloadImageDatas(IEnumerable<int> indexes);

        /// <summary>
        /// The cached frame, null when it is not downloaded.
        /// </summary>
        byte[] GetImageData(int index);
    }
}
