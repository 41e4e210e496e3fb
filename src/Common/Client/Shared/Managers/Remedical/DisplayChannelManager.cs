/*
 * Keeps one current display channel for an exam's images and manages its lifetime. A request runs
 * on a thread-pool task and builds a channel through the client manager's Remedical service, using
 * a cache folder kept per account. The channel becomes current only if it is connected. Replacing
 * the current channel first tears down the old one: it unsubscribes, stops its download thread and
 * disposes it. Then it wires up the new one and raises CurrentDisplayChannelChanged. Multi-image
 * channels download on a dedicated thread before the exam data manager fetches the remaining
 * images, and non-Alsaren images are also routed to the active display plugin.
 */
using DisplayPlugin.Common.Client.Shared.Managers.DisplayPlugin;
using System;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    internal class DisplayChannelManager : ClientManager, IDisplayChannelManager
    {
        /// <summary>
        /// Created only for channels with more than one image; set back to null in
        /// CloseDisplayChannel's finally block.
        /// </summary>
        private Thread _downloadThread;

        private readonly ManualResetEvent _downloadStopEvent;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly IPlatformManager _platformManager;
        private readonly IExamDataManager _examDataManager;

        /// <summary>
        /// Guards the swap of CurrentDisplayChannel together with _currentChannelArgs, so the
        /// request path and both close methods never interleave a half-updated pair.
        /// </summary>
        private readonly object _channelLocker = new object();
        public event EventHandler CurrentDisplayChannelChanged;

        private IDisplayChannel _currentDisplayChannel;
        /// <summary>
        /// Exam and quality of the latest accepted request, used to drop repeated requests; it is
        /// null after a close or a failed creation, so that same request can be made again.
        /// </summary>
        private ChannelArgs _currentChannelArgs;

        public IDisplayChannel CurrentDisplayChannel
        {
            get => _currentDisplayChannel;
            // The old channel is closed before the field is replaced, because CloseDisplayChannel
            // works on _currentDisplayChannel. Assigning the same instance does nothing and raises
            // no event; assigning null closes the channel and still raises the event.
            private set
            {
                if (_currentDisplayChannel != value)
                {
                    CloseDisplayChannel();
                    _currentDisplayChannel = value;
                    CreateDisplayChannel();
                    OnCurrentDisplayChannelChanged();
                }
            }
        }

        /// <summary>
        /// 创建显示通道
        /// </summary>
        private void CreateDisplayChannel()
        {
            // Null here means the channel was just cleared, so there is nothing to set up.
            if (_currentDisplayChannel == null)
                return;

            // Non-Alsaren images are also shown through the active display plugin, if one is set.
            if (!_currentDisplayChannel.ExamData.IsAlsarenImage)
            {
                CreateThirdDisplayChannel(_currentDisplayChannel);
            }

            // Removed again in CloseDisplayChannel, so progress events from a replaced channel
            // stop reaching listeners.
            _currentDisplayChannel.DownloadProgressChanged += OnCurrentDownloadImagesProgressChanged;

            // With two or more images, the worker thread downloads and then starts the
            // remaining-image fetch itself; a single-image channel skips the download and is
            // marked downloaded at once on the calling thread.
            if (_currentDisplayChannel.ImageCount > 1)
            {
                _downloadThread = new Thread(DownloadProc);
                _downloadStopEvent?.Reset();
                _downloadThread.Start();
            }
            else
            {
                StartDownloadLeftImages();
            }
        }

        /// <summary>
        /// 创建第三方显示通道
        /// </summary>
        /// <param name="alsarenDisplayChannel"></param>
        private void CreateThirdDisplayChannel(IDisplayChannel alsarenDisplayChannel)
        {
            // The plugin is used only when a plugin name is set; the wrapper adapts the Alsaren
            // channel to the plugin's channel interface.
            if (!string.IsNullOrEmpty(DisplayPluginManager.Instance.CurrentDisplayPluginName))
            {
                VidFromAlsarenDisplayChannel vidDisplayChannel = new VidFromAlsarenDisplayChannel(alsarenDisplayChannel);
                ((DisplayPlugin.Common.Client.Shared.Common.Interfaces.IDisplayPlugin)DisplayPluginManager.Instance.CurrentDisplayPlugin).CreateIVidDisplayChannel(vidDisplayChannel);
            }
        }

        /// <summary>
        /// 关闭显示通道
        /// </summary>
        private void CloseDisplayChannel()
        {
            // Runs before the null check, so pending remaining-image downloads are cancelled even
            // when no channel is current.
            CancelDownloadLeftImages();

            if (_currentDisplayChannel == null)
                return;

            if (!_currentDisplayChannel.ExamData.IsAlsarenImage)
            {
                CloseThirdDisplayChannel();
            }

            _currentDisplayChannel.DownloadProgressChanged -= OnCurrentDownloadImagesProgressChanged;

            // ImageCount is read before Dispose, and the thread is stopped only for multi-image
            // channels, matching where CreateDisplayChannel started one.
            if (_currentDisplayChannel?.ImageCount > 1)
            {
                _downloadStopEvent?.Set();
                try
                {
                    if (_downloadThread != null)
                    {
                        // Waits up to one second for the worker to finish before aborting it; any
                        // exception is logged, and the thread reference is cleared either way.
                        _downloadThread.Join(1000);
                        _downloadThread.Abort();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"MultiDisplayPanelViewModel CloseDisplayChannel error:{ex}");
                }
                finally
                {
                    _downloadThread = null;
                }
            }

            // A download that ended during the wait may have queued the remaining images again.
            CancelDownloadLeftImages();

            // 关闭显示通道
            _currentDisplayChannel?.Dispose();
        }

        private void CloseThirdDisplayChannel()
        {
            if (!string.IsNullOrEmpty(DisplayPluginManager.Instance.CurrentDisplayPluginName))
            {
                ((DisplayPlugin.Common.Client.Shared.Common.Interfaces.IDisplayPlugin)DisplayPluginManager.Instance.CurrentDisplayPlugin).CloseIVidDisplayChannel();
            }
        }

        /// <summary>
        /// Runs on _downloadThread and reads _currentDisplayChannel when it runs. It reports 0 and
        /// then 100 around the blocking download. If the download throws, the error is logged and
        /// the remaining images are not requested.
        /// </summary>
        private void DownloadProc(object o)
        {
            try
            {
                OnDownloadProgressChanged(0);                

                // 下载图片数据
                _currentDisplayChannel.DownloadImageDatas();
                OnDownloadProgressChanged(100);
                StartDownloadLeftImages();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Download images error:{e}");
            }
        }

        private void StartDownloadLeftImages()
        {
            // The exam is marked Downloaded first, and then its Index tells the exam data manager
            // where to continue.
            _currentDisplayChannel.ExamData.DownloadState = DownloadState.Downloaded;
            _examDataManager.DownLoadLeftImages(_currentDisplayChannel.ExamData.Index);
        }

        private void CancelDownloadLeftImages()
        {
            _examDataManager.CancelDownloadLeftImages();
        }

        private void OnCurrentDownloadImagesProgressChanged(object sender, DownloadProgressEventArgs e)
        {
            // e.Progress is a fraction, so 0.25 becomes 25, the same 0–100 scale DownloadProc uses
            // for its 0 and 100 reports.
            var progress = e.Progress * 100;
            if (!_currentDisplayChannel.ExamData.IsAlsarenImage)
            {
                UpdateThirdDisplayDownloadProgress(progress);
            }
            OnDownloadProgressChanged(progress);
        }

        private void UpdateThirdDisplayDownloadProgress(double progress)
        {
            if (!string.IsNullOrEmpty(DisplayPluginManager.Instance.CurrentDisplayPluginName))
            {
                // A plugin that does not implement the interface is skipped here, whereas the
                // create and close paths cast directly.
                if (DisplayPluginManager.Instance.CurrentDisplayPlugin is DisplayPlugin.Common.Client.Shared.Common.Interfaces.IDisplayPlugin displayPlugin)
                {
                    displayPlugin.SetDownloadProgress(progress);
                }
            }
        }

        /// <summary>
        /// Serializes ExecuteOpenChannel: a second request waits until the first has finished
        /// creating its channel, and so sees its args.
        /// </summary>
        private readonly object _createChannelRequestLock = new object();
        public DisplayChannelManager()
        {
            // Resolved once, so these managers must be registered with AppManager before this one
            // is constructed.
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _examDataManager = AppManager.Instance.GetManager<IExamDataManager>();
        }

        /// <summary>
        /// Runs the whole open sequence on the thread pool, so the caller's thread does not wait on
        /// the locks or on channel creation.
        /// </summary>
        public async Task RequestCreateDisplayChannelAsync(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamData examData, ImageQuality imageQuality)
        {
            await Task.Run(() =>
            {
                ExecuteOpenChannel(examData, imageQuality);
            });
        }

        private void ExecuteOpenChannel(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamData examData, ImageQuality imageQuality)
        {
            try
            {
                // Loading ends with false on every path except a repeated request whose earlier
                // channel was not marked created, since that return skips the final call.
                OnIsLoagingStateChanged(true);

                IDisplayChannel display = null;
                lock (_createChannelRequestLock)
                {
                    if (_currentChannelArgs != null && _currentChannelArgs.ExamData == examData && _currentChannelArgs.ImageQuality == imageQuality)
                    {
                        Logger.WriteLineInfo("CreateDisplayChannel duplicated request cannelled");
                        if (_currentChannelArgs.ChannelCreated)
                        {
                            OnIsLoagingStateChanged(false);
                        }

                        return;
                    }

                    lock (_channelLocker)
                    {
                        // Clearing first closes the old channel, and listeners see null before the
                        // new channel arrives.
                        CurrentDisplayChannel = null;
                        _currentChannelArgs = new ChannelArgs(examData, imageQuality);
                    }

                    var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
                    // The cache is kept per account: MiviVelFolder/AccountId/DisplayCache.
                    var displayCacheFolder = System.IO.Path.Combine(_platformManager.MiviVelFolder, localDataManager.AccountId, "DisplayCache");
                    // The cache for this exam record is synced before the channel that reads from
                    // that folder is created.
                    _examDataManager.SyncExamDataCache(examData.ExamRecordId, displayCacheFolder);
                    try
                    {
                        display = _miviVelClientManager.Remedical.CreateDisplayChannel(examData, imageQuality, displayCacheFolder);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLineError($" _miviVelClientManager.Remedical.CreateDisplayChannel ex:{ex}");
                        // On failure display stays null, so the block below makes nothing current.
                        _currentChannelArgs = null;
                    }

                    lock (_channelLocker)
                    {
                        // A channel that is not connected is never made current, and its args are
                        // cleared so the same request can be retried.
                        if (display != null && display.IsConnected)
                        {
                            CurrentDisplayChannel = display;
                        }
                        else
                        {
                            _currentChannelArgs = null;
                        }
                    }

                    // Non-null only when a connected channel was just made current, so
                    // ChannelCreated marks a finished request.
                    if (_currentChannelArgs != null)
                    {
                        _currentChannelArgs.ChannelCreated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError("ExecuteOpenChannel " + ex);
            }

            OnIsLoagingStateChanged(false);
        }

        public async Task ChangeImageQulityAsync(ImageQuality selectedImageQuality)
        {
            // Goes through the normal request path with the current exam, so choosing the quality
            // already in use is dropped as a repeated request.
            if (CurrentDisplayChannel != null)
            {
                Logger.WriteLineInfo("ChangeImageQulity");
                var examData = CurrentDisplayChannel.ExamData;
                await RequestCreateDisplayChannelAsync(examData, selectedImageQuality);
            }
        }

        protected virtual void OnCurrentDisplayChannelChanged()
        {
            Logger.WriteLineInfo($"OnCurrentDisplayChannelChanged - current:{CurrentDisplayChannel}");
            CurrentDisplayChannelChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Deletes only files directly inside the account's DisplayCache folder; subfolders are
        /// left, and a missing folder is a no-op.
        /// </summary>
        public async Task ClearDisplayCacheAsync()
        {
            await Task.Run(() =>
            {
                var rootFolder = _platformManager.MiviVelFolder;
                var currentLoginAccount = AppManager.Instance.GetManager<ILocalDataManager>().AccountId;

                var folder = System.IO.Path.Combine(rootFolder, currentLoginAccount, "DisplayCache");
                if (System.IO.Directory.Exists(folder))
                {
                    foreach (var displayFile in System.IO.Directory.GetFiles(folder))
                    {
                        Alsaren.IUS.Common.Utilities.FileHelper.DeleteFile(displayFile);
                    }
                }
            });
        }

        public async Task CloseCurrentDisplayChannelAsync()
        {
            await Task.Run(() =>
            {
                lock (_channelLocker)
                {
                    // Args are cleared as well, so a later request for the same exam and quality
                    // is not dropped as a repeat.
                    _currentChannelArgs = null;
                    CurrentDisplayChannel = null;
                }
            });
        }

        public void CloseCurrentDisplayChannel()
        {
            lock (_channelLocker)
            {
                // Same as the async version but runs on the caller's thread and blocks on
                // _channelLocker.
                _currentChannelArgs = null;
                CurrentDisplayChannel = null;
            }
        }

        protected override async void OnDisposeManagedResource()
        {
            base.OnDisposeManagedResource();
            // The method is async void, so disposal returns to its caller before the channel close
            // on the thread pool has finished.
            await CloseCurrentDisplayChannelAsync();
        }

        #region IsLoagingState
        public event EventHandler<bool> IsLoagingStateChanged;
        protected virtual void OnIsLoagingStateChanged(bool e)
        {
           IsLoagingStateChanged?.Invoke(this, e);
        }
        #endregion



        #region DownloadProgress
        public event System.EventHandler<double> DownloadProgressChanged;
        protected virtual void OnDownloadProgressChanged(double e)
        {
            DownloadProgressChanged?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// Records one request. ChannelCreated is set only after a connected channel for it has
        /// been made current.
        /// </summary>
        private class ChannelArgs
        {
            public ChannelArgs(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamData examData, ImageQuality imageQuality)
            {
                ExamData = examData;
                ImageQuality = imageQuality;
            }

            public Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ExamData ExamData { get; }

            public ImageQuality ImageQuality { get; }

            public bool ChannelCreated { get; set; }
        }
    }
}
