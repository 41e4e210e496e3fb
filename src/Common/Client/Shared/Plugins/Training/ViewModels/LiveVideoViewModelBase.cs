/*
 * Base view model that owns at most one live video player and exposes its state to the UI. On a
 * PersonalComputer login, assigning a non-empty LiveUrl closes any current player and opens a new
 * one through the platform's live play manager, while an empty or null URL only closes it. Player
 * status reports are re-raised as VideoStatusChanged, with download-speed reports dropped, and
 * decoded frames are re-raised as PreviewImageReceived. IsFullScreen follows the screen status
 * manager, and RotateCommand asks that manager for the opposite orientation. Disposal unsubscribes
 * from the screen manager and closes the player.
 */
using System;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public abstract class LiveVideoViewModelBase : ViewModel, ILiveVideoViewModel
    {
        /// <summary>
        /// The active player, or null when none is open; assigned only in PlayVideo and cleared
        /// only in ClosePlayer.
        /// </summary>
        private ILiveVideoPlayer _player;
        private readonly object _closePlayerLocker = new object();

        private string _liveUrl;
        private LiveStatus _videoStatus;
        private bool _isBusy;
        private bool _isMainScreen;
        private bool _isFullScreen;
        private bool _isCollapse;
        private ChannelDescription _channelDescription;
        private string _errorText;
        private readonly IScreenStatusManager _screenStatusManager;
        private readonly IPlatformManager _platformManager;
        private bool _isShowRetryButton;

        public event EventHandler<LiveStatus> VideoStatusChanged;
        public event EventHandler VideoClosed;
        public event EventHandler<VideoFrameData> PreviewImageReceived;

        public bool IsShowRetryButton
        {
            get => _isShowRetryButton;
            set
            {
                if (_isShowRetryButton == value)
                {
                    return;
                }

                _isShowRetryButton = value;
                OnPropertyChanged(nameof(IsShowRetryButton));
            }
        }

        public LiveStatus VideoStatus
        {
            get => _videoStatus;
            // Raises VideoStatusChanged on every assignment, including a repeat of the current
            // value, and raises no PropertyChanged.
            set
            {
                _videoStatus = value;
                VideoStatusChanged?.Invoke(this, value);
            }
        }

        public string LiveUrl
        {
            get => _liveUrl;
            set
            {
                if (_liveUrl != value)
                {
                    // Called before the field changes, so an override sees the old URL in LiveUrl
                    // and the new one in its argument.
                    OnLiveUrlChanging(value);
                    _liveUrl = value;
                    OnPropertyChanged(() => LiveUrl);
                }
            }
        }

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

        public bool IsMainScreen
        {
            get => _isMainScreen;
            set
            {
                if (_isMainScreen != value)
                {
                    _isMainScreen = value;
                    OnPropertyChanged(() => IsMainScreen);
                }
            }
        }

        public bool IsFullScreen
        {
            get => _isFullScreen;
            set
            {
                if (_isFullScreen != value)
                {
                    _isFullScreen = value;
                    OnPropertyChanged(() => IsFullScreen);
                }
            }
        }

        public ICommand HideOrShowCommand { get; }

        public bool IsCollapse
        {
            get => _isCollapse;
            set
            {
                if (_isCollapse != value)
                {
                    _isCollapse = value;
                    OnPropertyChanged(() => IsCollapse);
                }
            }
        }

        public ChannelDescription ChannelDescription
        {
            get => _channelDescription;
            set
            {
                if (_channelDescription != value)
                {
                    _channelDescription = value;
                    OnPropertyChanged(() => ChannelDescription);
                }
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                if (_errorText != value)
                {
                    _errorText = value;
                    OnPropertyChanged(() => ErrorText);
                }
            }
        }

        public ICommand RotateCommand { get; }

        /// <summary>
        /// Managers come from the AppManager singleton; the ScreenStatusChanged subscription made
        /// here is removed only in DoDispose.
        /// </summary>
        protected LiveVideoViewModelBase()
        {
            HideOrShowCommand = new RelayCommand(HideOrShow);
            RotateCommand = new RelayCommand(RotateVideoScreen);
            _screenStatusManager = AppManager.Instance.GetManager<IScreenStatusManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _screenStatusManager.ScreenStatusChanged += OnScreenStatusChanged;
        }

        /// <summary>
        /// Any status other than Portrait counts as full screen, so Landscape sets IsFullScreen to
        /// true.
        /// </summary>
        private void OnScreenStatusChanged(object sender, ScreenStatus e) => IsFullScreen = e != ScreenStatus.Portrait;

        /// <summary>
        /// Only requests the change: from full screen it asks for Portrait, otherwise Landscape,
        /// and IsFullScreen is updated later when ScreenStatusChanged arrives.
        /// </summary>
        private void RotateVideoScreen() => _screenStatusManager?.ChangeScreenStatus(IsFullScreen ? ScreenStatus.Portrait : ScreenStatus.Landscape);
        private void HideOrShow() => IsCollapse = !IsCollapse;

        protected override void DoDispose()
        {
            // Exceptions are logged and swallowed so disposal itself never throws from here.
            try
            {
                _screenStatusManager.ScreenStatusChanged -= OnScreenStatusChanged;
                ClosePlayer();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($@"Live video DoDispose ex:{ex}");
            }
        }

        public void CloseVideoPlayer()
        {
            // The player is closed before the URL is cleared; the later setter call reaches
            // ClosePlayer again but finds no player and does nothing.
            ClosePlayer();
            LiveUrl = null;
        }

        public void SetErrorText(string errorText, bool isShowRetry = false)
        {
            ErrorText = TranslateHelper.Translate(errorText);
            // The empty URL closes the player through OnLiveUrlChanging, but only when LiveUrl was
            // not already empty, since an unchanged value skips the setter's work.
            LiveUrl = string.Empty;
            IsShowRetryButton = isShowRetry;
        }

        protected virtual void OnLiveUrlChanging(string newUrl)
        {
            // Players are opened and closed only for PersonalComputer logins; for any other source
            // the URL is stored and raised but no player is touched.
            if (_platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                Logger.WriteLineInfo($@"OnLiveUrlChanging,{GetType()},{ChannelDescription.ToString()}");
                if (!string.IsNullOrEmpty(newUrl))
                {
                    // Any current player is closed first, so a second non-empty URL does not leave
                    // the old player subscribed and undisposed.
                    ClosePlayer();
                    PlayVideo(newUrl);
                }
                else
                {
                    ClosePlayer();
                }
            }
        }

        private void ClosePlayer()
        {
            // Order matters: stop, unsubscribe, dispose and null the field before raising
            // VideoClosed, so handlers observe no player. VideoClosed is raised only when a player
            // was actually open.
            if (_player != null)
            {
                _player.Stop();
                _player.StatusChanged -= OnPlayerStatusChanged;
                _player.VideoFrameReceived -= OnFrameReceived;
                _player.Dispose();
                _player = null;
                VideoClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void PlayVideo(string liveVideoUrl)
        {
            // A failure while creating, subscribing or starting the player is logged and reported
            // to listeners as ConnectionFail through VideoStatus.
            try
            {
                Logger.WriteLineInfo("PlayVideo Start");
                _player = _platformManager.LivePlayManager.ApplyPlayer(liveVideoUrl, null);
                Logger.WriteLineInfo("Player Created");
                _player.StatusChanged += OnPlayerStatusChanged;
                _player.VideoFrameReceived += OnFrameReceived;
                _player.Play();
                Logger.WriteLineInfo("Player end");
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($@"PlayVideoFailed: {ex}");
                VideoStatus = LiveStatus.ConnectionFail;
            }
        }

        private void OnPlayerStatusChanged(object sender, LiveStatusData e)
        {
            // Download-speed reports are skipped so they never overwrite the connection or
            // buffering state.
            if (e.Status != LiveStatus.DownloadSpeed)
            {
                VideoStatus = e.Status;
            }
        }

        /// <summary>
        /// Frames are re-raised with this view model as the sender.
        /// </summary>
        private void OnFrameReceived(object sender, VideoFrameData e) => PreviewImageReceived?.Invoke(this, e);
    }
}
