/*
 * Wraps an IDisplayChannel so the display plugin can use it as an IVidDisplayChannel. The
 * constructor fixes the frame rate, exam data and extended data from the channel, while image
 * count, image quality and image data are read from the channel on each call. Download requests
 * pass straight through, and the channel's ImageAchieved index is re-raised with this wrapper as
 * sender. Dispose detaches that handler and disposes the wrapped channel, so the wrapper owns it.
 */
using System;
using System.Linq;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data;
using DisplayPlugin.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class VidFromAlsarenDisplayChannel : IVidDisplayChannel, IDisposable
    {
        private readonly VidExamData _vidExamData;
        private readonly IDisplayChannel _displayChannel;

        public VidExamData ExamData
        {
            get { return _vidExamData; }
        }

        public byte[] ExtendedData { get; }

        public double FrameRate { get; }

        public int ImageCount
        {
            get { return _displayChannel.ImageCount; }
        }

        public VidImageQuality ImageQuality
        {
            get { return GetVidImageQuality(); }
        }

        public event EventHandler<int> ImageAchieved;

        public VidFromAlsarenDisplayChannel(IDisplayChannel displayChannel)
        {
            _displayChannel = displayChannel;
            // Falls back to 15 when there is no probe; the check below does the same for a
            // non-positive rate, so 0 or -1 become 15 while 25 stays 25.
            FrameRate = _displayChannel.AlsarenProbe?.FrameRate??15;
            if (FrameRate <= 0)
            {
                FrameRate = 15;
            }
            _displayChannel.ImageAchieved += DisplayChannel_ImageAchieved;
            // Built once here, so later changes to the channel's exam data are not reflected in
            // ExamData.
            _vidExamData = GetVidExamData();
            if (_displayChannel.ExtendedData != null)
            {
                ExtendedData = _displayChannel.ExtendedData;
            }
        }

        private VidImageQuality GetVidImageQuality()
        {
            switch (_displayChannel.ImageQuality)
            {
                // Only High is shown as HqVideo; every other protocol quality is shown to the
                // plugin as PreviewVideo.
                case Alsaren.miviVel.Protocol.Infrastructures.ImageQuality.High:
                    return VidImageQuality.HqVideo;
                case Alsaren.miviVel.Protocol.Infrastructures.ImageQuality.Low:
                    return VidImageQuality.PreviewVideo;
                default:
                    return VidImageQuality.PreviewVideo;
            }
        }

        /// <summary>
        /// OrderBy on the enum sorts by its underlying value, so the file name comes from the file
        /// with the smallest ImageQuality value, or is null when there are no files.
        /// </summary>
        private VidExamData GetVidExamData()
        {
            var examData = _displayChannel.ExamData;
            return new VidExamData(examData.Id, examData.ExamRecordId, examData.IsMovie,
                _displayChannel.ExamData.Files
                    .OrderBy(f => f.ImageQuality).FirstOrDefault()?.FileToken.FileName);
        }

        public byte[] GetImageData(int index)
        {
            return _displayChannel.GetImageData(index);
        }

        public void DownloadImageData(int index, bool force)
        {
            _displayChannel.DownloadImageData(index, force);
        }

        public void DownloadImageDatas()
        {
            _displayChannel.DownloadImageDatas();
        }

        public void DownloadImageDatas(System.Collections.Generic.IEnumerable<int> indexes)
        {
            _displayChannel.DownloadImageDatas(indexes);
        }

        private void DisplayChannel_ImageAchieved(object sender, DownloadImageIndexArgs e)
        {
            OnImageAchieved(e.Index);
        }

        protected virtual void OnImageAchieved(int e)
        {
            var handler = ImageAchieved;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The wrapped channel must not be used after this call, since it is disposed here along
        /// with the handler removal.
        /// </summary>
        public void Dispose()
        {
            if (_displayChannel != null)
            {
                _displayChannel.ImageAchieved -= DisplayChannel_ImageAchieved;
                _displayChannel.Dispose();
            }
        }
    }
}
