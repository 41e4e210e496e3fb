/*
 * Backs the live video page for a terminal, where a main view model plays the terminal's own
 * channel and a deputy view model plays its camera channel. The terminal list is filled from the
 * live manager, online terminals first and then newest. Choosing another online terminal closes
 * the old stream and requests the new one on a worker thread. Each play result carries channel
 * URLs that SetChannelActived routes to the main or camera view, hiding a view that has no URL and
 * promoting the other to main screen. Closing the page disposes it on a background task, closing
 * both players and the selected terminal's video.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    public class LivePageViewModel : TerminalsBaseViewModel, ITerminalVideoPageViewModel
    {
        /// <summary>
        /// Set directly by the constructor so the initial terminal does not start a video switch.
        /// </summary>
        private TerminalViewModel _selectedTerminal;
        private bool _isExpander;

        #region Properties


        public LiveVideoViewModel MainVideoViewModel { get; }

        public LiveCameraViewModel DeputyVideoViewModel { get; }

        public TerminalViewModel SelectedTerminal
        {
            get => _selectedTerminal;
            set
            {
                // Null values and offline terminals are rejected without any change notification,
                // so the previous selection stays in force.
                if (_selectedTerminal != value && value != null)
                {
                    if (!value.IsTerminalOnline)
                    {
                        return;
                    }

                    // Captured before the field is overwritten so the switch can close the old
                    // terminal's stream.
                    var previousTerminalId = _selectedTerminal?.CurrentTerminalInfo?.Id;
                    _selectedTerminal = value;
                    OnPropertyChanged(nameof(SelectedTerminal));
                    // The switch is async void, so the setter returns before the new stream is
                    // connected.
                    SwitchTerminalVideo(value.CurrentTerminalInfo.Id, value.CurrentTerminalInfo.TerminalDisplayName, previousTerminalId);

                }
            }
        }

        public ICommand ExpandLiveListCommand { get; }

        public ICommand CollapseLiveListCommand { get; }

        public bool IsExpander
        {
            get => _isExpander;
            set
            {
                // Raises a change notification on every assignment, even when the value is
                // unchanged.
                _isExpander = value;
                OnPropertyChanged(nameof(IsExpander));
            }
        }

        public ICommand SwitchTerminalAndCameraCommand { get; }

        public ICommand ShareVideoCommand { get; }

        #endregion

        public TerminalInfo CurrentTerminalInfo { get; }

        #region ctor

        public LivePageViewModel(string terminalId, string description, TerminalInfo terminalInfo)
        {
            IsExpander = true;
            Description = description;
            ExpandLiveListCommand = new RelayCommand((() => { IsExpander = true; }));
            CollapseLiveListCommand = new RelayCommand((() => { IsExpander = false; }));

            // The main view gets a retry button, and the camera view starts with an empty
            // description.
            MainVideoViewModel = new LiveVideoViewModel(terminalId, description, ChannelDescription.TerminalChannel) { IsShowRetryButton = true};
            DeputyVideoViewModel = new LiveCameraViewModel(terminalId, "", ChannelDescription.CameraChannel);

            SwitchTerminalAndCameraCommand = new RelayCommand(SwitchTerminalAndCameraLive);
            ShareVideoCommand = new RelayCommand(ShareVideo);
            CurrentTerminalInfo = terminalInfo;

            if (LiveUsManager.Terminals != null && LiveUsManager.Terminals.Any())
            {
                // Sorted online first, and within each group newest creation time first; for
                // example, an online terminal created yesterday comes before an online one from
                // last week, and both come before any offline terminal.
                foreach (var terminal in LiveUsManager.Terminals.OrderByDescending(m => m.IsOnline).ThenByDescending(m => m.CreateTime).Select(m => new TerminalViewModel(m, false)).ToList())
                {
                    Terminals.Add(terminal);
                }

                // Assigned to the field, not the property, so no switch runs here. It stays null
                // when the id is not in the list or there are no terminals, and SetChannelActived
                // then drops all channel data.
                _selectedTerminal = Terminals.FirstOrDefault(t => t.CurrentTerminalInfo.Id == terminalId);
            }
        }

        #endregion

        /// <summary>
        /// Starts playback for the given terminal on a worker thread without changing the
        /// selection. A failed result marks the main view failed and hides the camera view, with a
        /// hint only when the terminal is reported offline. Exceptions are logged, not rethrown.
        /// </summary>
        public async Task PlayTerminalVideo(string terminalId)
        {
            try
            {
                var result = await Task.Run(() => LiveUsManager.PlayTerminalVideo(terminalId));

                if (!result.Status)
                {
                    if (result.TerminalOnlineStatus == TerminalOnlineStatus.Offline)
                    {
                        AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("OpenTerminalFailed");
                    }

                    MainVideoViewModel.VideoStatus = LiveStatus.ConnectionFail;
                    DeputyVideoViewModel.IsVisible = false;
                    return;
                }

                // The URLs are applied only when they belong to the currently selected terminal.
                SetChannelActived(result.ChannelDatass);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"PlayTerminalVideo when initialized, ex:{ex}");
            }
        }

        /// <summary>
        /// Opens the share page for the terminal id the live manager reports as playing; failures
        /// are logged.
        /// </summary>
        private async void ShareVideo()
        {
            try
            {
                await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IShareTerminalsPageViewModel>(new ShareTerminalsPageViewModel(LiveUsManager.PlayingTerminalId), false, false, typeof(ITerminalVideoPageViewModel));
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"LivePage ShareVideo ex:{ex}");
            }
        }

        private async void SwitchTerminalVideo(string terminalId, string description, string lastTeminalId)
        {
            try
            {
                // Resets the layout before connecting: the camera view is hidden and the main view
                // is visible, expanded and showing Connecting, so the previous terminal's camera
                // video is not left on screen.
                IsBusy = true;
                DeputyVideoViewModel.IsVisible = false;
                DeputyVideoViewModel.IsMainScreen = false;

                MainVideoViewModel.IsVisible = true;
                MainVideoViewModel.IsMainScreen = true;
                MainVideoViewModel.IsCollapse = false;

                MainVideoViewModel.VideoStatus = LiveStatus.Connecting;
                // Both players and the previous terminal's stream are closed before the new
                // terminal is requested, all on a worker thread.
                var result = await Task.Run(() =>
                 {

                     MainVideoViewModel.CloseVideoPlayer();
                     DeputyVideoViewModel.CloseVideoPlayer();

                     // Empty when there was no earlier selection, in which case no stream is
                     // closed.
                     if (!string.IsNullOrEmpty(lastTeminalId))
                     {
                         LiveUsManager.CloseTerminalVideo(lastTeminalId);
                     }

                     return LiveUsManager.PlayTerminalVideo(terminalId);
                 });
                // The title changes only on success, so a failed switch keeps the previous
                // terminal's description.
                if (result.Status)
                {
                    MainVideoViewModel.Description = description;
                    SetChannelActived(result.ChannelDatass);
                }
                else
                {
                    if (result.TerminalOnlineStatus == TerminalOnlineStatus.Offline)
                    {
                        AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("OpenTerminalFailed");
                    }

                    MainVideoViewModel.VideoStatus = LiveStatus.ConnectionFail;
                    DeputyVideoViewModel.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged at info level, and IsBusy is still cleared in finally.
                Logger.WriteLineInfo($"SwitchTerminalVideo ex:{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Routes a play result's channel URLs to the two views and drops data for any terminal
        /// other than the selected one. An empty URL list marks the main view failed, and the
        /// lookups below then find nothing. Each channel that is found has its URL set, while
        /// visibility and main-screen changes are dispatched to the main dispatcher.
        /// </summary>
        private void SetChannelActived(LiveChannelDatas channelDatas)
        {
            try
            {
                if (_selectedTerminal!=null && channelDatas.TerminalId == _selectedTerminal.Id)
                {
                    var urls = channelDatas.UrlNotifications ?? new List<UrlNotification>();
                    if (!urls.Any())
                    {
                        MainVideoViewModel.VideoStatus = LiveStatus.ConnectionFail;
                    }

                    var hostVideo = urls.FirstOrDefault(c => c.Description == ChannelDescription.TerminalChannel);
                    if (hostVideo != null)
                    {
                        Logger.WriteLineInfo($"terminal[{hostVideo.Id}] url[{hostVideo.LiveUrl}] arrived, status[{hostVideo.OpenStatus}]");
                        MainVideoViewModel.LiveUrl = hostVideo.LiveUrl;
                        if (!MainVideoViewModel.IsVisible)
                        {
                            PlatformManager.MainDispatcher.Invoke(() =>
                             {
                                 MainVideoViewModel.IsVisible = true;
                                 MainVideoViewModel.IsCollapse = false;

                             });
                        }

                        // Terminal channel with no camera URL: the camera view is hidden and the
                        // main view holds the main screen.
                        if (string.IsNullOrEmpty(DeputyVideoViewModel.LiveUrl))
                        {

                            PlatformManager.MainDispatcher.Invoke(() =>
                              {
                                  DeputyVideoViewModel.IsVisible = false;
                                  DeputyVideoViewModel.IsMainScreen = false;
                                  MainVideoViewModel.IsMainScreen = true;
                              });
                        }
                    }

                    var camera = urls.FirstOrDefault(c => c.Description == ChannelDescription.CameraChannel);
                    if (camera != null)
                    {
                        Logger.WriteLineInfo($"cammera[{camera.Id}] url[{camera.LiveUrl}] arrived, status[{camera.OpenStatus}]");
                        DeputyVideoViewModel.LiveUrl = camera.LiveUrl;
                        if (!DeputyVideoViewModel.IsVisible)
                        {
                            PlatformManager.MainDispatcher.Invoke(() =>
                                     {
                                         DeputyVideoViewModel.VideoStatus = LiveStatus.Connecting;
                                         DeputyVideoViewModel.IsVisible = true;
                                         DeputyVideoViewModel.IsCollapse = false;

                                     });

                        }

                        // When the main view has no URL, the camera view becomes the main screen
                        // and the main view is hidden.
                        if (string.IsNullOrEmpty(MainVideoViewModel.LiveUrl))
                        {

                            PlatformManager.MainDispatcher.Invoke(() =>
                               {
                                   MainVideoViewModel.IsVisible = false;
                                   MainVideoViewModel.IsMainScreen = false;
                                   DeputyVideoViewModel.IsMainScreen = true;

                               });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Live Url Actived error:{ex}");
            }
        }


        #region private method

        /// <summary>
        /// The command argument's type picks which view to promote; tapping the view already on the
        /// main screen does nothing.
        /// </summary>
        private void SwitchTerminalAndCameraLive(object args)
        {
            if (args is LiveVideoViewModel && !MainVideoViewModel.IsMainScreen)
            {
                MainVideoViewModel.IsMainScreen = true;
                DeputyVideoViewModel.IsMainScreen = false;
            }
            else if (args is LiveCameraViewModel && !DeputyVideoViewModel.IsMainScreen)
            {
                DeputyVideoViewModel.IsMainScreen = true;
                MainVideoViewModel.IsMainScreen = false;
            }
        }


        /// <summary>
        /// Closes the page first, then disposes on a worker thread so stopping the players runs off
        /// the caller's thread; errors are logged.
        /// </summary>
        protected override async void OnClosedRequest()
        {
            try
            {
                base.OnClosedRequest();
                await Task.Run(() =>
                  {
                      Dispose();
                  });
            }
            catch (Exception ex)
            {

                Logger.WriteLineError($"LivePageViewModel OnClosedRequest ex:{ex}");
            }
        }

        private void ClearPlayerResources()
        {
            this.MainVideoViewModel.CloseVideoPlayer();
            this.DeputyVideoViewModel.CloseVideoPlayer();
            // Closes the selected terminal's video; with no selection, the manager receives null.
            LiveUsManager.CloseTerminalVideo(SelectedTerminal?.Id);
        }
        /// <summary>
        /// IsBusy brackets the teardown and is reset even if closing a player throws, and that
        /// exception still reaches the caller.
        /// </summary>
        protected override void DoDispose()
        {
            try
            {
                IsBusy = true;
                ClearPlayerResources();
                base.DoDispose();
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

    }
}
