/*
 * Connects an IVideoPreviewer to a bindable option view model for picking and previewing a live
 * video source. The constructor subscribes to the previewer's four events, and DoDispose removes
 * them. Handlers for source list, current source and status changes apply their property updates
 * on the platform's main dispatcher. Device changes and turning preview on or off run on a worker
 * thread through Task.Run while IsBusy is true, and IsBusy also holds back the connecting status
 * display. Preview frames are passed on unchanged to this object's own PreviewImageReceived
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public abstract class BaseLivePreviewOptionViewModel : StringOptionViewModel, IVideoCaptureViewModel, ILiveViewModel
    {
        #region 变量定义
        private bool _isBusy;
        private IList<LiveDataSourceInfo> _dataSourceInfos = new List<LiveDataSourceInfo>();
        private LiveDataSourceInfo _selectedDataSource;

        /// <summary>
        /// Supplied through the constructor and shared with subclasses. The constructor subscribes
        /// to it directly, so it must be non-null.
        /// </summary>
        protected readonly IVideoPreviewer _videoPreviewer;
        IPlatformManager _platformManager;

        private LiveStatus _liveStatus;
        private bool _showStatus;

        #endregion

        #region 接口实现
        public event EventHandler<VideoFrameData> PreviewImageReceived;
        public event EventHandler<LiveStatus> VideoStatusChanged;
        public event EventHandler VideoCaptureChanged;
        public IList<LiveDataSourceInfo> DataSourceInfos
        {
            get { return _dataSourceInfos; }
            set
            {
                // For List<T>, Equals compares references, so a new list with the same contents
                // still replaces the old one and notifies.
                if (!Equals(_dataSourceInfos, value))
                {
                    _dataSourceInfos = value;
                    OnPropertyChanged(() => DataSourceInfos);
                }
            }
        }

        public LiveDataSourceInfo SelectedDataSource
        {
            get { return _selectedDataSource; }
            set
            {
                // Reference comparison: the selection must be the very object held in
                // DataSourceInfos, which is why OnCurrentDataSourceInfoChanged looks the entry up
                // by Id.
                if(!ReferenceEquals(_selectedDataSource,value))
                {
                    _selectedDataSource = value;
                    OnPropertyChanged(() => SelectedDataSource);
                }
            }
        }
        public bool ShowStatus
        {
            get { return _showStatus; }
            set
            {
                if (_showStatus != value)
                {
                    _showStatus = value;
                    OnPropertyChanged(() => ShowStatus);
                }
            }
        }
        public LiveStatus LiveStatus
        {
            get { return _liveStatus; }
            set
            {
                if (_liveStatus != value)
                {
                    _liveStatus = value;
                    OnPropertyChanged(() => LiveStatus); 
                }
            }
        }
        public ButtonCommand ChangeCommand { get; private set; }
        public ButtonCommand SelectDataSourceCommand { get; private set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }
        #endregion

        protected BaseLivePreviewOptionViewModel(StringParameter parameter, IVideoPreviewer videoPreviewer)
            : base(parameter)
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            ChangeCommand = new ButtonCommand(OnChangeDevice, "Change");
            SelectDataSourceCommand = new ButtonCommand(OnExecuteSelectDataSource, "SelectDataSource");
            _videoPreviewer = videoPreviewer;
            _videoPreviewer.DataSourceChanged += OnDataSourceChanged;
            _videoPreviewer.CurrentDataSourceInfoChanged += OnCurrentDataSourceInfoChanged;
            _videoPreviewer.PreviewImageReceived += OnPreviewImageReceived;
            _videoPreviewer.VideoStatusChanged += OnVideoStatusChanged;
        }

        /// <summary>
        /// The platform manager converts the command parameter. A null result means nothing runs
        /// and IsBusy is left untouched. Otherwise ChangeDevice runs off the UI thread, and finally
        /// clears IsBusy even if the change throws.
        /// </summary>
        private async void OnExecuteSelectDataSource(object obj)
        {
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var dataSourceInfo = platformManager.ConvertLiveDataSourceParameter(obj);
            if(dataSourceInfo != null)
            {
                try
                {
                    IsBusy = true;
                    await Task.Run(() =>
                    {
                        _videoPreviewer.ChangeDevice(dataSourceInfo);
                    });
                }
                catch (Exception e)
                {
                    Logger.WriteLineInfo(string.Format("{0} OnChangeDevice ex:{1}",GetType(),e));
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private void OnCurrentDataSourceInfoChanged(object sender, LiveDataSourceInfo e)
        {
            // Invoke blocks until the UI thread has applied the selection. If no entry in the
            // current list has a matching Id, the selection becomes null.
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
            {
                SelectedDataSource = DataSourceInfos.FirstOrDefault(x => x.Id == e.Id);
            });
            // Saving waits until the dispatcher call has set the new selection.
            if (AutoSave)
            {
                SaveValue();
            }
        }

        private void OnDataSourceChanged(object sender, IList<LiveDataSourceInfo> e)
        {
            // The previewer's list replaces DataSourceInfos on the UI thread. The current
            // selection is not matched again here, only when the current source changes.
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
            {
                DataSourceInfos = e;
            });
        }

        /// <summary>
        /// Uses the same busy pattern as source selection, but calls the parameterless ChangeDevice
        /// overload, so the command parameter is ignored.
        /// </summary>
        private async void OnChangeDevice(object obj)
        {
            try
            {
                Logger.WriteLineInfo("ChangeDevice audit - begin change");
                IsBusy = true;
                await Task.Run(() =>
                    {
                        Logger.WriteLineInfo("ChangeDevice audit - run change");
                        _videoPreviewer.ChangeDevice();
                        Logger.WriteLineInfo("ChangeDevice audit - end change");
                    });
            }
            catch (Exception e)
            {
                Logger.WriteLineInfo(string.Format("{0} OnChangeDevice ex:{1}", GetType(), e));
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected void OnPreviewImageReceived(object sender, VideoFrameData e)
        {
            // Re-raised with this view model as sender, so listeners see this object rather than
            // the previewer.
            PreviewImageReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Deactivation runs whatever the command state is. IsBusy covers the switch, so connecting
        /// or buffering status events that arrive meanwhile do not show the status display.
        /// </summary>
        public async void DisablePreview()
        {
            try
            {
                IsBusy = true;
                await Task.Run(() =>
                    {
                        _videoPreviewer.IsActive = false;
                    });
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("{0} DisablePreview ex: {1}", GetType(), e));
            }
            finally
            {
                IsBusy = false;
            }
        }

        public  virtual async void EnablePreview()
        {
            try
            {
                IsBusy = true;
                // When ChangeCommand is disabled, activation is skipped, but IsBusy still goes
                // true and then false.
                if (ChangeCommand.IsEnabled)
                {
                    await Task.Run(() =>
                        {
                            _videoPreviewer.IsActive = true;
                        });
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("{0} EnablePreview ex: {1}", GetType(), e));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unhooks the same four handlers the constructor attached, so the previewer no longer
        /// references this view model. The previewer itself is not disposed here.
        /// </summary>
        protected override void DoDispose()
        {
            _videoPreviewer.DataSourceChanged -= OnDataSourceChanged;
            _videoPreviewer.CurrentDataSourceInfoChanged -= OnCurrentDataSourceInfoChanged;
            _videoPreviewer.PreviewImageReceived -= OnPreviewImageReceived;
            _videoPreviewer.VideoStatusChanged -= OnVideoStatusChanged;
            base.DoDispose();
        }

        protected virtual void OnVideoStatusChanged(object sender, LiveStatus e)
        {
            Logger.WriteLineDebug(string.Format("Debug log - LiveStatus: {0}", e));
            _platformManager.MainDispatcher.Invoke(() =>
            {
                // DownloadSpeed reports are logged but do not overwrite LiveStatus, so the last
                // connection state stays visible.
                if (e != LiveStatus.DownloadSpeed)
                {
                    LiveStatus = e;
                }
            });
            // The switch reads the event value, not LiveStatus, so DownloadSpeed and any status
            // not listed leave ShowStatus unchanged.
            switch (e)
            {
                case LiveStatus.Connecting:
                case LiveStatus.ConnectionFail:
                case LiveStatus.NoMediaDataReceived:
                case LiveStatus.StartBuffering:
                case LiveStatus.Buffering:
                    // While a device change or preview switch holds IsBusy, these states do not
                    // turn the status display on. Once shown, it stays until Connected or
                    // StopBuffering arrives.
                    if (!IsBusy)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            ShowStatus = true;
                        });
                    }
                    break;
                case LiveStatus.Connected:
                case LiveStatus.StopBuffering:
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        ShowStatus = false;
                    });
                    break;
                // Disconnected leaves ShowStatus as it was, whether shown or hidden.
                case LiveStatus.Disconnected:
                    break;
            }
        }
    }
}
