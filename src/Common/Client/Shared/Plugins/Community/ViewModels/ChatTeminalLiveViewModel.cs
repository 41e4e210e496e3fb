/*
 * Plays live video for one chat terminal at a time through two players: the terminal-channel
 * player (MainVideoViewModel) and the camera player (DeputyVideoViewModel). PlayLive closes the
 * previous terminal on the live manager and requests the new terminal's video on a background
 * task. It then passes the returned channel data to SetChannelActived, which assigns URLs and
 * decides which player is visible and which one is the main screen. _currentTerminalId ties these
 * steps together: PlayLive ignores a repeat request for the same terminal, SetChannelActived drops
 * data for any other terminal, and CloseTerminalVideo clears the id only if no newer terminal has
 * replaced it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class ChatTeminalLiveViewModel : ViewModel
    {
        #region Readonly members.
        private readonly ILiveUSManager _liveUsManager;
        private readonly IPlatformManager _platformManager;
        #endregion

        #region Instance members.
        private bool _isLiveOpen;
        /// <summary>
        /// Id of the terminal whose video was last requested. It is null before the first PlayLive
        /// and empty after a close, and PlayLive and DoDispose pass either value unchanged to the
        /// live manager's CloseTerminalVideo.
        /// </summary>
        private string _currentTerminalId;
        private bool _isSelected;
        #endregion

        /// <summary>
        /// Raised only when IsLiveOpen actually changes, and after the property-change
        /// notification, so handlers read the new value.
        /// </summary>
        public event EventHandler LiveOpenChangedEvent;

        public LiveVideoViewModel MainVideoViewModel { get; }

        public ICommand CloseVideoCommand { get; private set; }
        public LiveCameraViewModel DeputyVideoViewModel { get; private set; }

        public bool IsLiveOpen
        {
            get
            {
                return _isLiveOpen;
            }
            set
            {
                // Assigning the same value returns here, so repeated sets raise neither the
                // property change nor LiveOpenChangedEvent.
                if (_isLiveOpen == value) return;
                _isLiveOpen = value;
                OnPropertyChanged(() => IsLiveOpen);
                OnIsLiveOpenChanged();
            }
        }

        public ICommand SwitchTerminalAndCameraCommand { get; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public ChatTeminalLiveViewModel()
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();

            CloseVideoCommand = new RelayCommand(CloseTerminalVideo);
            // The main player starts hidden and becomes visible in PlayLive or when a terminal URL
            // arrives in SetChannelActived.
            MainVideoViewModel = new LiveVideoViewModel(ChannelDescription.TerminalChannel) { IsVisible = false };
            DeputyVideoViewModel = new LiveCameraViewModel();
            SwitchTerminalAndCameraCommand = new RelayCommand(SwitchTerminalAndCameraLive);
        }

        private void OnIsLiveOpenChanged()
        {
            LiveOpenChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// On PersonalComputer logins the players are closed directly on the calling thread; on
        /// MobileDevice logins their URLs are cleared inside the background task instead.
        /// </summary>
        private async void CloseTerminalVideo()
        {
            IsLiveOpen = false;
            if (_platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                MainVideoViewModel.CloseVideoPlayer();
                DeputyVideoViewModel.CloseVideoPlayer();
            }

            // The id is captured before the await because PlayLive can replace _currentTerminalId
            // while the close runs, and this close must target the terminal that was open when the
            // command fired.
            var closingTerminalId = _currentTerminalId;
            await Task.Run(() =>
            {
                if (_platformManager.LoginSource == LoginSource.MobileDevice)
                {
                    MainVideoViewModel.LiveUrl = string.Empty;
                    DeputyVideoViewModel.LiveUrl = string.Empty;
                }
                _liveUsManager.CloseTerminalVideo(closingTerminalId);
            });

            // Clears only if the id is unchanged. For example, if closing "A" overlaps with
            // PlayLive switching to "B", "B" stays current and its channel data is not dropped by
            // SetChannelActived.
            if (_currentTerminalId == closingTerminalId)
                _currentTerminalId = string.Empty;
        }

        /// <summary>
        /// Applies the channel data for the current terminal. A terminal URL goes to the main
        /// player and a camera URL goes to the camera player; a player with no URL is hidden and
        /// the other is promoted to main screen.
        /// </summary>
        private void SetChannelActived(LiveChannelDatas channelDatas)
        {
            // Drops data for a terminal that is no longer current, for example after the user
            // switched or closed during PlayLive's await.
            if (channelDatas.TerminalId != _currentTerminalId)
                return;

            // An empty notification list marks the main player ConnectionFail; both lookups below
            // then find nothing.
            if (!channelDatas.UrlNotifications.Any())
            {
                MainVideoViewModel.VideoStatus = Managers.Training.LiveStatus.ConnectionFail;
            }

            var terminalUrlEvent = channelDatas.UrlNotifications.FirstOrDefault(c => c.Description == ChannelDescription.TerminalChannel);
            if (terminalUrlEvent != null)
            {
                Logger.WriteLineInfo($"terminal[{terminalUrlEvent.Id}] url[{terminalUrlEvent.LiveUrl}] arrived, status[{terminalUrlEvent.OpenStatus}]");
                MainVideoViewModel.LiveUrl = terminalUrlEvent.LiveUrl;
                if (!MainVideoViewModel.IsVisible)
                {
                    // Visibility and main-screen flags are set through MainDispatcher.Invoke,
                    // while LiveUrl is assigned on the calling thread.
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        MainVideoViewModel.IsVisible = true;
                    });
                }
                if (string.IsNullOrEmpty(DeputyVideoViewModel.LiveUrl))
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        DeputyVideoViewModel.IsVisible = false;
                        DeputyVideoViewModel.IsMainScreen = false;
                        MainVideoViewModel.IsMainScreen = true;
                    });
                }
            }

            // The terminal branch runs first, so when both channels are present the camera branch
            // finds MainVideoViewModel.LiveUrl already set and leaves the main player visible.
            var cameraEvent = channelDatas.UrlNotifications.FirstOrDefault(c => c.Description == ChannelDescription.CameraChannel);
            if (cameraEvent != null)
            {
                Logger.WriteLineInfo($"cammera[{cameraEvent.Id}] url[{cameraEvent.LiveUrl}] arrived, status[{cameraEvent.OpenStatus}]");
                DeputyVideoViewModel.LiveUrl = cameraEvent.LiveUrl;
                if (!DeputyVideoViewModel.IsVisible)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        DeputyVideoViewModel.VideoStatus = Managers.Training.LiveStatus.Connecting;
                        DeputyVideoViewModel.IsVisible = true;
                    });
                }

                // Camera-only result: the main player is hidden and the camera becomes the main
                // screen.
                if (string.IsNullOrEmpty(MainVideoViewModel.LiveUrl))
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        MainVideoViewModel.IsVisible = false;
                        MainVideoViewModel.IsMainScreen = false;
                        DeputyVideoViewModel.IsMainScreen = true;
                    });
                }

            }
        }

        /// <summary>
        /// args is the view model of the tapped player, which is promoted to main screen while the
        /// other is demoted. Tapping the player that is already main, or passing any other type,
        /// changes nothing.
        /// </summary>
        private void SwitchTerminalAndCameraLive(object args)
        {
            if (args is LiveVideoViewModel && !MainVideoViewModel.IsMainScreen)
            {
                MainVideoViewModel.IsMainScreen = true;
                DeputyVideoViewModel.IsMainScreen = false;
                return;
            }

            if (args is LiveCameraViewModel && !DeputyVideoViewModel.IsMainScreen)
            {
                DeputyVideoViewModel.IsMainScreen = true;
                MainVideoViewModel.IsMainScreen = false;
            }
        }

        public async Task PlayLive(ILiveMessageViewModel viewModel)
        {
            // A repeat request for the terminal already in _currentTerminalId returns at once, so
            // the stream is not restarted.
            if (_currentTerminalId == viewModel.TerminalId) return;
            IsLiveOpen = true;
            MainVideoViewModel.IsVisible = true;
            MainVideoViewModel.IsMainScreen = true;
            DeputyVideoViewModel.IsVisible = true;
            DeputyVideoViewModel.IsMainScreen = false;
            // Both players are shown, reset with the main player as main screen and closed before
            // any manager call. The main player shows Connecting until channel data arrives.
            MainVideoViewModel.CloseVideoPlayer();
            DeputyVideoViewModel.CloseVideoPlayer();
            MainVideoViewModel.VideoStatus = Managers.Training.LiveStatus.Connecting;
            // The previous terminal is closed before the id is replaced; on the first call this
            // passes null.
            await Task.Run(() => { _liveUsManager.CloseTerminalVideo(_currentTerminalId); });
            _currentTerminalId = viewModel.TerminalId;
            var result = await Task.Run(() => _liveUsManager.PlayTerminalVideo(_currentTerminalId));
            // An offline terminal only shows a hint; execution continues and SetChannelActived
            // still processes whatever channel data came back.
            if (result.TerminalOnlineStatus != TerminalOnlineStatus.Online)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("TerminalOffLine");
            }
            MainVideoViewModel.Description = viewModel.TerminalDisplayName;
            SetChannelActived(result.ChannelDatass);
        }

        /// <summary>
        /// Disposes both players, closes the current terminal's video and sets IsLiveOpen to false,
        /// which raises LiveOpenChangedEvent. An exception is logged, and the steps after the
        /// failing one are skipped.
        /// </summary>
        protected override void DoDispose()
        {
            try
            {
                base.DoDispose();
                MainVideoViewModel.Dispose();
                DeputyVideoViewModel.Dispose();
                _liveUsManager.CloseTerminalVideo(_currentTerminalId);
                IsLiveOpen = false;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"live view model : {ex}");
            }
        }
    }
}
