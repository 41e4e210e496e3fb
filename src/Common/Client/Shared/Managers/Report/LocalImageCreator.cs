/*
 * Builds ImageInfo entries for exam data items, using image bytes already held by the local data
 * manager when present and otherwise downloading them through a cloud display channel.
 * LocalImageCreator resolves its managers from AppManager when constructed. Its public methods
 * pick an image quality once per call from a system parameter, then create one ImageInfo per item
 * in input order. A downloaded image is stored as a RemoteImage carrying the same record id and
 * item id used in the lookup. Errors are logged rather than thrown, and the entry for that item is
 * returned without an ImageBuffer.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Report
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.IO;
    using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
    using Alsaren.miviVel.Common.Vid2;
    using Alsaren.miviVel.Protocol.Infrastructures;
    using Alsaren.miviVel.Report.Shared.Models;
    using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
    using Alsaren.IUS.Common.IO;
    using Alsaren.IUS.Common.Interfaces;
    using Alsaren.IUS.Common.Log;

    public class LocalImageCreator
    {
        readonly ILocalDataManager _localDataManager;

        readonly IvCloudClientManager _cloudClientManager;

        readonly ISystemManager _systemManager;

        static LocalImageCreator _instance;

        /// <summary>
        /// The shared instance is created on first access. Because the constructor is public,
        /// separate instances can also exist, and each resolves its own managers at construction.
        /// </summary>
        public static LocalImageCreator Instance => _instance ?? (_instance = new LocalImageCreator());

        /// <summary>
        /// AppManager must already have the local data, cloud client and system managers
        /// registered, since they are fetched here and kept for the object's lifetime.
        /// </summary>
        public LocalImageCreator()
        {
            _localDataManager= AppManager.Instance.GetManager<ILocalDataManager>();

            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();

            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
        }

        #region GetRemoteImages

        public IList<ImageInfo> GetRemoteImages(UploadInfo uploadInfo, IEnumerable<ExamData> examDatas)
        {
            // Keeps the items whose Id appears in TerminalDataIds, in examDatas order. Ids with no
            // matching item are skipped, and an item listed twice in examDatas yields two images.
            var terminalDatas = examDatas.Where(m => uploadInfo.TerminalDataIds.Contains(m.Id)).ToList();

            return GetRemoteImages(terminalDatas);
        }

        /// <summary>
        /// Awaits nothing and calls the synchronous overload, so all images are resolved before the
        /// returned task completes.
        /// </summary>
        public async Task<IList<ImageInfo>> GetRemoteImagesAsync(UploadInfo uploadInfo, IEnumerable<ExamData> examDatas)
        {
            var terminalDatas = examDatas.Where(m => uploadInfo.TerminalDataIds.Contains(m.Id)).ToList();

            return GetRemoteImages(terminalDatas);
        }

        public IList<ImageInfo> GetRemoteImages(IEnumerable<ExamData> examDatas)
        {

            // Quality is read once and shared by every item in this call, so a parameter change
            // takes effect only on the next call.
            var imageQuality = GetImageQuality();

            var images = new List<ImageInfo>();

            // An empty input gives an empty list. Each item gets an entry even when its image
            // could not be obtained.
            foreach (var terminalData in examDatas)
            {
                var reportImage = CreateReportImage(terminalData, imageQuality);

                images.Add(reportImage);
            }

            return images;
        }

        public async Task<IList<ImageInfo>> GetRemoteImagesAsync(IEnumerable<ExamData> examDatas)
        {

            var imageQuality = GetImageQuality();

            var images = new List<ImageInfo>();

            foreach (var terminalData in examDatas)
            {
                // Items are handled one after another. Each download finishes before the next one
                // starts.
                var reportImage = await CreateReportImageAsync(terminalData, imageQuality);

                images.Add(reportImage);
            }

            return images;
        }

        #endregion

        #region GetRemoteImage

        /// <summary>
        /// Returns an ImageInfo whose ImageBuffer is set only when bytes come from the local store
        /// or from a successful download.
        /// </summary>
        ImageInfo CreateReportImage(ExamData terminalData, ImageQuality imageQuality )
        {
            var reportImage = new ImageInfo
            {
                ExamDataId = terminalData.Id,

                Name = terminalData.Id,

                Type = ImageType.Remote
            };

            // The lookup key joins the record id and the item id with a pipe. For example, record
            // "R1" and item "D7" give "R1|D7".
            var remoteImage = _localDataManager.Get<RemoteImage>(string.Format("{0}|{1}", terminalData.ExamRecordId, terminalData.Id));

            if (remoteImage == null)
            {
                try
                {
                    var platformManager = AppManager.Instance.GetManager<IPlatformManager>();

                    var examDataManager = AppManager.Instance.GetManager<IExamDataManager>();

                    // Remote images are cached under the current account's folder, inside the
                    // report folder.
                    var cachePath = Path.Combine(platformManager.AccountIdFolder, ReportStorage.ReportFolder, ReportStorage.RemoteCahcheFolder);

                    // The cache for the whole exam record is synchronized before the channel is
                    // created, and the channel is given that same cache path.
                    examDataManager.SyncExamDataCache(terminalData.ExamRecordId, cachePath);

                    var displayChannel = _cloudClientManager.Remedical.CreateDisplayChannel(terminalData, imageQuality, cachePath);

                    if (displayChannel != null)
                    {
                        // Only image index 0 is downloaded and read, so the ImageInfo holds one
                        // image per exam data item.
                        displayChannel.DownloadImageData(0, true);

                        var alsarenImage = AlsarenImage.FromBytes(displayChannel.GetImageData(0));

                        // Disposed after its bytes have been read, because the RemoteImage and the
                        // buffer are built from the decoded AlsarenImage rather than from the
                        // channel.
                        displayChannel.Dispose();

                        remoteImage = new RemoteImage
                        {
                            TerminalDataId = terminalData.Id,
                            TerminalRecordId = terminalData.ExamRecordId,
                            ImageBytes = alsarenImage.ImageData
                        };

                        // Storing here lets a later lookup with the same record and item ids skip
                        // the download.
                        _localDataManager.Store(remoteImage);

                        reportImage.ImageBuffer = new ByteBuffer(alsarenImage.ImageData);
                    }
                    else
                    {
                        // With no channel, nothing is stored and the returned entry has no
                        // ImageBuffer.
                        Logger.WriteLineError($"create display channel failed by terminalData:{terminalData.Id}, image quality:{imageQuality.ToString()} ");
                    }

              
                }
                catch (System.Exception exception)
                {
                    // Any exception from the managers, the channel or decoding is logged here, and
                    // the entry is returned without a buffer.
                    Logger.WriteLineError($"Convert remote image from terminaldata id {terminalData.Id} failed: {exception}");
                }
            }
            else
            {
                reportImage.ImageBuffer = new ByteBuffer(remoteImage.ImageBytes);
            }

            return reportImage;
        }

        /// <summary>
        /// Same steps as CreateReportImage. Only channel creation is awaited; the download, decode
        /// and store run synchronously on the continuation.
        /// </summary>
        async Task<ImageInfo> CreateReportImageAsync(ExamData terminalData, ImageQuality imageQuality)
        {
            var reportImage = new ImageInfo
            {
                ExamDataId = terminalData.Id,

                Name = terminalData.Id,

                Type = ImageType.Remote
            };

            var remoteImage = _localDataManager.Get<RemoteImage>(string.Format("{0}|{1}", terminalData.ExamRecordId, terminalData.Id));

            if (remoteImage == null)
            {
                try
                {
                    var platformManager = AppManager.Instance.GetManager<IPlatformManager>();

                    var examDataManager = AppManager.Instance.GetManager<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.IExamDataManager>();

                    var cachePath = Path.Combine(platformManager.AccountIdFolder, ReportStorage.ReportFolder, ReportStorage.RemoteCahcheFolder);

                    examDataManager.SyncExamDataCache(terminalData.ExamRecordId, cachePath);

                    var displayChannel = await _cloudClientManager.Remedical.CreateDisplayChannelAsync(terminalData, imageQuality, cachePath);

                    if (displayChannel != null)
                    {
                        displayChannel.DownloadImageData(0, true);

                        var alsarenImage = AlsarenImage.FromBytes(displayChannel.GetImageData(0));

                        displayChannel.Dispose();

                        remoteImage = new RemoteImage
                        {
                            TerminalDataId = terminalData.Id,
                            TerminalRecordId = terminalData.ExamRecordId,
                            ImageBytes = alsarenImage.ImageData
                        };

                        _localDataManager.Store(remoteImage);

                        reportImage.ImageBuffer = new ByteBuffer(alsarenImage.ImageData);
                    }
                    else
                    {
                        Logger.WriteLineError($"create display channel failed by terminalData:{terminalData.Id}, image quality:{imageQuality.ToString()} ");
                    }
                
                }
                catch (System.Exception exception)
                {
                    Logger.WriteLineError($"Convert remote image from terminaldata id {terminalData.Id} failed: {exception}");
                }
            }
            else
            {
                reportImage.ImageBuffer = new ByteBuffer(remoteImage.ImageBytes);
            }

            return reportImage;
        }

        #endregion

        #region imageQuality

        ImageQuality GetImageQuality()
        {
            ImageQuality imageQuality = ImageQuality.Low;

            // The "ImageProcessingPriorType" setting is read as an enum string parameter from the
            // system manager.
            var imagePriorParameter = _systemManager.GetParameter<EnumStringParameter>("ImageProcessingPriorType");

            if (imagePriorParameter != null)
            {
                // Only the exact value "Quality" selects High. Any other value, or a missing
                // parameter, falls back to Low.
                imageQuality = imagePriorParameter.Value == "Quality" ? ImageQuality.High : ImageQuality.Low;
            }

            return imageQuality;
        }

        #endregion
    }
}
