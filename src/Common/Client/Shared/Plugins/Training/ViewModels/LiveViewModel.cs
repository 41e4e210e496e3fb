/*
 * Wraps a LiveBase model for the UI, mirroring its enabled and live flags and forwarding its
 * preview frames. Video status reports are turned into LiveStatus and IsBusy changes run on the
 * main dispatcher: busy while connecting, buffering or failed, cleared on StopBuffering, and on
 * Connected cleared only when there is no current course or the signed-in account is that course's
 * teacher. When the model reports that live has stopped, LiveStopped is raised and IsBusy cleared.
 * Disposal removes every model subscription made in the constructor.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public class LiveViewModel:ViewModel, ILiveViewModel
    {
        public event EventHandler LiveStopped;
        public event EventHandler<VideoFrameData> PreviewImageReceived;

        private readonly LiveBase _live;
        private readonly IPlatformManager _platformManager;
        private readonly ITrainingManager _trainingManager;
        private readonly IAccountManager _accountManager;

        /// <summary>
        /// Reads and writes straight through to the model; PropertyChanged is raised only when the
        /// value actually differs.
        /// </summary>
        public bool IsLive
        {
            get => _live.IsLive;
            set
            {
                if (_live.IsLive != value)
                {
                    _live.IsLive = value;
                    OnPropertyChanged(() => IsLive);
                }
            }
        }

        public LiveBase LiveModel => _live;

        private LiveStatus _liveStatus;

        public LiveStatus LiveStatus
        {
            get => _liveStatus;
            set
            {
                if (_liveStatus != value)
                {
                    _liveStatus = value;
                    OnPropertyChanged(() => LiveStatus);
                }
            }
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }

        private string _disableDescription;
        public string DisableDescription
        {
            get => _disableDescription;
            set
            {
                if (_disableDescription != value)
                {
                    _disableDescription = value;
                    OnPropertyChanged(() => DisableDescription);
                }
            }
        }

        public LiveViewModel(LiveBase live)
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _trainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _live = live;
            IsEnabled = _live.IsEnabled;
            // The getter reads the same model flag, so this assignment compares equal and raises
            // no notification.
            IsLive = _live.IsLive;
            _live.EnabledStateChanged += OnLiveEnabledStateChanged;
            _live.AfterLiveStopped += OnLiveStateChanged;
            _live.VideoStatusChanged += OnVideoStatusChanged;
            _live.PreviewImageReceived += OnPreviewImageReceived;
        }


        private void OnPreviewImageReceived(object sender, VideoFrameData e)
        {
            PreviewImageReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the IsLive notification on the main dispatcher, then, if live has stopped, raises
        /// LiveStopped on the calling thread and clears IsBusy on the dispatcher.
        /// </summary>
        private void OnLiveStateChanged(object sender, EventArgs e)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                OnPropertyChanged(() => IsLive);
            });

            if (!_live.IsLive)
            {
                LiveStopped?.Invoke(this, EventArgs.Empty);

                _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
            }
        }

        private void OnLiveEnabledStateChanged(object sender, EventArgs e)
        {
            IsEnabled = _live.IsEnabled;
        }

        public void Retry()
        {
        }

        public void RegisterLiveViewCreatedCallback(Action<object> liveViewCreatedCallBack)
        {
            _live.RegisterLiveViewCreatedCallback(liveViewCreatedCallBack);
        }

        public void UnRegisterLiveViewCreatedCallback()
        {
            _live.UnRegisterLiveViewCreatedCallback();
        }

        /// <summary>
        /// Base disposal runs first, then the four model subscriptions from the constructor are
        /// removed.
        /// </summary>
        protected override void DoDispose()
        {
            base.DoDispose();
            _live.AfterLiveStopped -= OnLiveStateChanged;
            _live.EnabledStateChanged -= OnLiveEnabledStateChanged;
            _live.VideoStatusChanged -= OnVideoStatusChanged;
            _live.PreviewImageReceived -= OnPreviewImageReceived;
        }

        private void OnVideoStatusChanged(object sender, LiveStatusData e)
        {
            // Reports that arrive while not live are ignored entirely, so they can neither change
            // LiveStatus nor set IsBusy.
            if (!IsLive)
            {
                return;
            }

            _platformManager.MainDispatcher.Invoke(() =>
            {
                // A DownloadSpeed report leaves LiveStatus unchanged and matches no case in the
                // switch below.
                if (e.Status != LiveStatus.DownloadSpeed)
                {
                    LiveStatus = e.Status;
                }
            });

            switch (e.Status)
            {
                case LiveStatus.Connecting:
                case LiveStatus.ConnectionFail:
                case LiveStatus.NoMediaDataReceived:
                case LiveStatus.StartBuffering:
                case LiveStatus.Buffering:
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        // IsLive is checked again when the dispatcher runs the action, so busy is
                        // not set once live has ended.
                        if (IsLive)
                        {
                            IsBusy = true;
                        }
                    });
                    break;
                case LiveStatus.StopBuffering:
                    _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                    break;
                case LiveStatus.Connected:
                    // On Connected, a null current course clears busy; if the course's TeacherId
                    // equals the current account's Id (for example both 42), busy is also cleared;
                    // otherwise busy is set while still live.
                    if (_trainingManager.TeacherLive.CurrentCourse == null)
                    {
                        _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                        return;
                    }

                    if (_trainingManager.TeacherLive.CurrentCourse.TeacherId == _accountManager.CurrentAccountDetail?.Id)
                    {
                        _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                        return;
                    }

                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        if (IsLive)
                        {
                            IsBusy = true;
                        }
                    });
                    break;
                // Disconnected leaves IsBusy as it was.
                case LiveStatus.Disconnected:
                    break;
            }
        }
    }
}
