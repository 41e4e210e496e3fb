/*
 * Drives the in-chat live talking panel for one local chat table. It shows itself only while the
 * live talking manager's current session belongs to this table and is accepted, and it counts talk
 * time with a one-second timer. The constructor subscribes to the manager's accept and cancel
 * events, which start or stop the timer and toggle visibility; DoDispose removes those handlers
 * and disposes the timer and the live views. Hang-up, mute and camera switching go to the manager,
 * while local flags control full screen, the selected live and message editor visibility. Avatars
 * load on a background task, so construction does not wait for them.
 */
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;
using Alsaren.miviVel.Protocol.Infrastructures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    class ChatLiveTalkingViewModel : IUS.Common.Client.ViewModels.ViewModel
    {
        private readonly IPlatformManager _platformManager;
        private readonly LocalChatTable _localChatTable;
        /// <summary>
        /// Ticks once per second while a session is accepted, and each tick adds one second to
        /// _talkTime through UpdateTalkTime. With no synchronizing object set, Elapsed is raised on
        /// a thread-pool thread, not on the UI dispatcher.
        /// </summary>
        private readonly global::System.Timers.Timer _timer;
        private readonly IUIManager _uiManager;
        private readonly ILiveTalkingManager _liveTalkingManager;
        /// <summary>
        /// Wraps the manager's self camera live. ChatLives lists it after the other party's live,
        /// and InitializeAvatars sets its fallback image.
        /// </summary>
        private readonly ChatLiveViewModel _selfCameraLive;
        private readonly ChatLiveViewModel _otherCameraLive;
        /// <summary>
        /// Accumulated session time. It is reset to zero when an accept arrives for this table and
        /// is formatted by TalkTimeString.
        /// </summary>
        private TimeSpan _talkTime;
        private bool _isSpeech;
        private ChatLiveViewModel _selectedLive;
        private bool _isFullScreen;
        private bool _isMessageEditorVisible;
        private bool _isMute;
        private bool _isSpeakerPlay;
        private bool _isExapnded;

        public ChatTeminalLiveViewModel TerminalLive { get; }

        public List<ChatLiveViewModel> ChatLives { get; }

        /// <summary>
        /// The live shown in full screen. Setting a non-null live deselects the terminal live, so
        /// only one source is selected at a time; setting null leaves TerminalLive unchanged.
        /// </summary>
        public ChatLiveViewModel SelectedLvie
        {
            get
            {
                return _selectedLive;
            }

            set
            {
                if (_selectedLive != value)
                {
                    _selectedLive = value;

                    if(_selectedLive != null)
                    {
                        TerminalLive.IsSelected = false;
                    }
                    OnPropertyChanged(() => SelectedLvie);
                }
            }
        }

        public IUS.Common.Client.ViewModels.ButtonCommand CloseCommand { get; }

        public IUS.Common.Client.ViewModels.ButtonCommand HangUpCommand { get; }

        public IUS.Common.Client.ViewModels.ButtonCommand MuteCommand { get; }

        public IUS.Common.Client.ViewModels.ButtonCommand SwitchCameraCommand { get; }

        public IUS.Common.Client.ViewModels.ButtonCommand HandsFreeCommand { get; }

        public string TalkTimeString
        {
            get
            {
                // Hours appear only once a full hour has passed. For example, 75 seconds gives
                // 01:15, and 3725 seconds gives 01:02:05.
                var format = _talkTime.Hours > 0 ? @"hh\:mm\:ss" : @"mm\:ss";
                return _talkTime.ToString(format);
            }
        }

        public RangeIntOptionViewModel MicVolume { get; }

        public RangeIntOptionViewModel SpeakerVolume { get; }

        public bool IsSpeech
        {
            get
            {
                return _isSpeech;
            }
            // Changing the mode also flips which of the switch-camera and hands-free commands is
            // visible.
            set
            {
                if (_isSpeech != value)
                {
                    _isSpeech = value;
                    ChangeCommandVisible();
                    OnPropertyChanged(() => IsSpeech);
                }
            }
        }

        public bool IsFullScreen
        {
            get
            {
                return _isFullScreen;
            }
            // Entering full screen hides the message editor; leaving full screen keeps the
            // editor's current state.
            set
            {
                if (_isFullScreen != value)
                {
                    _isFullScreen = value;
                    if (_isFullScreen)
                    {
                        IsMessageEditorVisible = false;
                    };
                    OnPropertyChanged(() => IsFullScreen);
                }
            }
        }

        public IUS.Common.Client.ViewModels.ButtonCommand FullScreenCommand { get; }

        public IUS.Common.Client.ViewModels.ButtonCommand SingleClickTerminalLiveCommand { get; }

        public bool IsMessageEditorVisible
        {
            get
            {
                return _isMessageEditorVisible;
            }

            set
            {
                if (_isMessageEditorVisible != value)
                {
                    _isMessageEditorVisible = value;
                    OnPropertyChanged(() => IsMessageEditorVisible);
                }
            }
        }

        public IUS.Common.Client.ViewModels.ButtonCommand ExpandMessageEditorCommand { get; }

        public bool IsMute
        {
            get
            {
                return _isMute;
            }

            set
            {
                if (_isMute != value)
                {
                    _isMute = value;
                    OnPropertyChanged(() => IsMute);
                }
            }
        }

        public bool IsSpeakerPlay
        {
            get
            {
                return _isSpeakerPlay;
            }

            set
            {
                if (_isSpeakerPlay != value)
                {
                    _isSpeakerPlay = value;
                    OnPropertyChanged(() => IsSpeakerPlay);
                }
            }
        }

        /// <summary>
        /// Raised from OnIsVisible with the new IsVisible value.
        /// </summary>
        public event EventHandler<bool> IsVisibleChanged;

        public bool IsExpanded
        {
            get
            {
                return _isExapnded;
            }
            set
            {
                if (_isExapnded != value)
                {
                    _isExapnded = value;
                    OnPropertyChanged(() => IsExpanded);
                }
            }
        }

        public ChatLiveTalkingViewModel(LocalChatTable localChatTable)
        {
            Logger.WriteLineDebug("ChatLiveTalkingViewModel    begin");
            _isFullScreen = false;
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            // Created stopped. It starts below only if the session is already accepted for this
            // table, and otherwise on a matching accept event.
            _timer = new global::System.Timers.Timer()
            {
                Interval = 1000,
                AutoReset = true,
                Enabled = false
            };
            _timer.Elapsed += UpdateTalkTime;
            _localChatTable = localChatTable;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            // These subscriptions let the manager hold references to this view model, so DoDispose
            // must remove them.
            _liveTalkingManager.CancelLiveTalkingReceived += OnLiveTalkingCancelled;
            _liveTalkingManager.AcceptLiveTalkingReceived += OnAcceptLiveTalkingReceived;

            // Visible only when the current session exists, targets this chat table and is
            // accepted; any other state leaves the panel hidden.
            IsVisible = _liveTalkingManager.CurrentLiveTalking != null
                && _liveTalkingManager.CurrentLiveTalking.ChatTableId == localChatTable.Id
                && _liveTalkingManager.CurrentLiveTalking.State == LiveTalkingState.Accepted;

            // The mode is read from the current session without checking its table, and with no
            // session it defaults to video. The commands do not exist yet at this point, so
            // ChangeCommandVisible skips them.
            IsSpeech = _liveTalkingManager.CurrentLiveTalking != null
                && _liveTalkingManager.CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech;

            Description = _isSpeech ? "LiveTalkingSpeechMessage" : "LiveTalkingVideoMessage";
            if (IsVisible)
            {
                _timer.Start();
            }

            _selfCameraLive = new ChatLiveViewModel(_liveTalkingManager.SelfCameraLive);
            _otherCameraLive = new ChatLiveViewModel(_liveTalkingManager.OtherCameraLive);

            // The other party's live comes first, then the user's own.
            ChatLives = new List<ChatLiveViewModel> { _otherCameraLive, _selfCameraLive };

            TerminalLive = new ChatTeminalLiveViewModel();
            TerminalLive.LiveOpenChangedEvent += OnTerminalLiveChanged;

            CloseCommand = new IUS.Common.Client.ViewModels.ButtonCommand(OnClose, "Close Chat LiveTalking");
            HangUpCommand = new IUS.Common.Client.ViewModels.ButtonCommand(OnClose, "HangUp");
            MuteCommand = new IUS.Common.Client.ViewModels.ButtonCommand(OnMute, "Mute");
            // Because the earlier IsSpeech assignment could not reach these commands, their
            // initial visibility is set here from the same mode.
            SwitchCameraCommand = new IUS.Common.Client.ViewModels.ButtonCommand(OnSwitch, "SwitchCamera") { IsVisible = !IsSpeech };
            HandsFreeCommand = new IUS.Common.Client.ViewModels.ButtonCommand(OnHandsFree, "HandsFree") { IsVisible = IsSpeech };
            // Each volume option stays null when the system has no such parameter, so bindings
            // must tolerate a null MicVolume or SpeakerVolume.
            var micVolume = systemManager.GetParameter<RangeIntParameter>("SystemMICVolume");
            if(micVolume != null)
            {
                MicVolume = new RangeIntOptionViewModel(micVolume);
            }

            var speakerVolume = systemManager.GetParameter<RangeIntParameter>("SystemSpeakerVolume");
            if (speakerVolume != null)
            {
                SpeakerVolume = new RangeIntOptionViewModel(speakerVolume);
            }

            // Passes the clicked item on to SetFullScreen, which decides what to select.
            FullScreenCommand = new IUS.Common.Client.ViewModels.ButtonCommand(SetFullScreen, "");

            // Clears the selected live and selects the terminal live, without changing the
            // full-screen state.
            SingleClickTerminalLiveCommand = new IUS.Common.Client.ViewModels.ButtonCommand((o) =>
            {
                SelectedLvie = null;
                TerminalLive.IsSelected=true;
            }, "");

            ExpandMessageEditorCommand = new IUS.Common.Client.ViewModels.ButtonCommand((o) =>
            {
                IsMessageEditorVisible = !IsMessageEditorVisible;
            }, "ExpanderMessageEditor");

            Logger.WriteLineDebug("ChatLiveTalkingViewModel InitializeAvatarsAsync   begin");
            // Returns at once, while the avatar images are filled in on a thread-pool task.
            InitializeAvatarsAsync();
            Logger.WriteLineDebug("ChatLiveTalkingViewModel InitializeAvatarsAsync   end");

            // Initial mute state comes from the self live, which OnMute also reads later.
            IsMute = _liveTalkingManager.SelfCameraLive.IsMute;

            Logger.WriteLineDebug("ChatLiveTalkingViewModel    end");
        }

        /// <summary>
        /// 把初始化图片的方法提出来单独放在一个线程里异步执行，不阻塞主线程生成页面
        /// </summary>
        private void InitializeAvatarsAsync()
        {
            // The task is not awaited. InitializeAvatars catches and logs its own exceptions.
            Task.Run(() =>
            {
                Logger.WriteLineDebug("ChatLiveTalkingViewModel Async InitializeAvatars   begin");
                InitializeAvatars();
                Logger.WriteLineDebug("ChatLiveTalkingViewModel Async InitializeAvatars   end");
            });
        }

        /// <summary>
        /// The null checks cover the first IsSpeech assignment in the constructor, which runs
        /// before these commands are created.
        /// </summary>
        private void ChangeCommandVisible()
        {
            if (SwitchCameraCommand != null)
            {
                SwitchCameraCommand.IsVisible = !IsSpeech;
            }

            if (HandsFreeCommand != null)
            {
                HandsFreeCommand.IsVisible = IsSpeech;
            }
        }

        private void OnHandsFree(object obj)
        {
            // Only reads the speaker state from the platform audio helper and mirrors it into
            // IsSpeakerPlay; nothing is set on the platform here.
            IsSpeakerPlay = _platformManager.AudioPlayHelper.IsSpeakerPlay;
        }

        private void OnSwitch(object obj)
        {
            // The command is disabled for the length of the synchronous SwitchCamera call and
            // re-enabled when it returns.
            SwitchCameraCommand.IsEnabled = false;
            _liveTalkingManager.SwitchCamera();
            SwitchCameraCommand.IsEnabled = true;
        }

        private void OnMute(object obj)
        {
            // SetMute takes no value, so the resulting state is read back from the self live
            // rather than assumed.
            _liveTalkingManager.SetMute();
            IsMute = _liveTalkingManager.SelfCameraLive.IsMute;
        }

        /// <summary>
        /// A terminal live argument selects the terminal and clears SelectedLvie. A chat live
        /// selects that live, but in speech mode the method returns before toggling. Any other
        /// argument, including null, only toggles full screen. For example, clicking a chat live in
        /// video mode while not full screen selects it and sets IsFullScreen to true, and a second
        /// click sets it back to false.
        /// </summary>
        private void SetFullScreen(object args)
        {
            if(args is ChatTeminalLiveViewModel)
            {
                TerminalLive.IsSelected = true;
                SelectedLvie = null;
            }

            if(args is ChatLiveViewModel)
            {
                if (IsSpeech)
                {
                    return;
                }
                SelectedLvie = args as ChatLiveViewModel;
            }

            IsFullScreen = !IsFullScreen;
        }

        private void OnTerminalLiveChanged(object sender, EventArgs e)
        {
            // Leaves full screen when the terminal live closes and no chat live is selected; with
            // a chat live selected, full screen stays on.
            if (!TerminalLive.IsLiveOpen && SelectedLvie == null)
            {
                IsFullScreen = false;
            }
        }

        /// <summary>
        /// The self avatar comes from the current account and falls back to the default image when
        /// it is null or empty. The other party is the first table member with a different id,
        /// looked up again in local data for its avatar. Each failed step sets the default image
        /// and stops.
        /// </summary>
        private void InitializeAvatars()
        {
            try
            {
                var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                var accoutDetail = accountManager.CurrentAccountDetail;
                if (accoutDetail.SmallAvatar == null || accoutDetail.SmallAvatar.Length == 0)
                {
                    _selfCameraLive.DefaultImageSource = LoadImageHelper.LoadDefaultUserAvatar();
                }
                else
                {
                    _selfCameraLive.DefaultImageSource = accoutDetail.SmallAvatar;
                }

                var targetTableMember = _localChatTable.TableMembers.FirstOrDefault((f) => f.MemberId != accoutDetail.Id);

                if (targetTableMember == null)
                {
                    _otherCameraLive.DefaultImageSource = LoadImageHelper.LoadDefaultUserAvatar();
                    Logger.WriteLineError("Get targetTableMember fail");
                    return;
                }

                var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
                var member = localDataManager.GetMany<LocalTableMember>(m => m.MemberId == targetTableMember.MemberId).FirstOrDefault();
                if (member == null)
                {
                    _otherCameraLive.DefaultImageSource = LoadImageHelper.LoadDefaultUserAvatar();
                    Logger.WriteLineError(string.Format("Get LocalTableMember fail:{0}", targetTableMember.MemberId));
                    return;
                }
                if (member.SmallAvatar == null || member.SmallAvatar.Length == 0)
                {
                    _otherCameraLive.DefaultImageSource = LoadImageHelper.LoadDefaultUserAvatar();
                }
                else
                {
                    _otherCameraLive.DefaultImageSource = member.SmallAvatar;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged with the table id and swallowed, since this runs on a
                // task nobody awaits.
                Logger.WriteLineError(string.Format("ChatLiveTalkingViewModel with chatTableId {0} InitializeAvatars error {1}", _localChatTable?.Id, e));
            }
        }

        /// <summary>
        /// Runs on the timer's thread, so the TalkTimeString change is raised from there rather
        /// than from the dispatcher.
        /// </summary>
        private void UpdateTalkTime(object sender, ElapsedEventArgs e)
        {
            _talkTime = _talkTime.Add(new TimeSpan(0, 0, 1));
            OnPropertyChanged(() => TalkTimeString);
        }

        /// <summary>
        /// Receives accept events for every table; only an accepted state for this table's id goes
        /// on.
        /// </summary>
        private void OnAcceptLiveTalkingReceived(object sender, LiveTalkingInfo liveTalkingInfo)
        {
            try
            {
                if (_localChatTable.Id == liveTalkingInfo.ChatTableId
                    && liveTalkingInfo.State == LiveTalkingState.Accepted)
                {
                    // The UI-bound properties and the talk-time reset are queued to the main
                    // dispatcher. The timer start below does not wait for that queued work.
                    _platformManager.MainDispatcher.BeginInvoke(() =>
                    {
                        IsSpeech = _liveTalkingManager.CurrentLiveTalking != null
                            && _liveTalkingManager.CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech;

                        Description = _isSpeech ? "LiveTalkingSpeechMessage" : "LiveTalkingVideoMessage";

                        IsVisible = true;
                        IsExpanded = true;
                        _talkTime = new TimeSpan();
                    });
                    _timer.Start();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("ChatLiveTalking handle accept live talking error {0}", e));
            }
        }

        /// <summary>
        /// Cancellations for other tables are ignored. For this table, full screen is left, the
        /// timer stops and the panel hides. The talk time is reset on the next accept, not here.
        /// </summary>
        private void OnLiveTalkingCancelled(object sender, string chatTableId)
        {
            if (_localChatTable.Id == chatTableId)
            {
                IsFullScreen = false;
                _timer.Stop();
                IsVisible = false;
            }
        }

        private async void OnClose(object obj)
        {
            await CloseLiveTalking();
        }

        /// <summary>
        /// Returns true when there is no accepted session for this table, or when the user confirms
        /// and the session is cancelled. Returns false when the user declines or any step throws.
        /// </summary>
        public async Task<bool> CloseLiveTalking()
        {
            try
            {
                if (_liveTalkingManager.CurrentLiveTalking != null
                    && _liveTalkingManager.CurrentLiveTalking.State == LiveTalkingState.Accepted
                    && _liveTalkingManager.CurrentLiveTalking.ChatTableId == _localChatTable.Id)
                {
                    // The confirmation text depends on the session mode.
                    var message = _liveTalkingManager.CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech
                        ? "CloseSpeechChatConfirm"
                        : "CloseVideoChatConfirm";

                    var result = await _uiManager.ShowMessageBoxAsync("Warning", message, MessageBoxButtonEnum.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Local state is cleared only after the manager finishes cancelling.
                        await _liveTalkingManager.CancelCurrentLiveTalking();
                        IsFullScreen = false;
                        _timer.Stop();
                        IsVisible = false;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("Close chat live talking view error {0}", e));
            }
            return false;
        }

        /// <summary>
        /// Unlike CloseLiveTalking, this asks for no confirmation and changes no local state. It is
        /// async void, so callers cannot wait for the cancel to finish.
        /// </summary>
        public async void CancelLiveTalking()
        {
            if (_liveTalkingManager.CurrentLiveTalking != null
                && _liveTalkingManager.CurrentLiveTalking.State == LiveTalkingState.Accepted
                && _liveTalkingManager.CurrentLiveTalking.ChatTableId == _localChatTable.Id)
            {
                await _liveTalkingManager.CancelCurrentLiveTalking();
            }
        }

        protected override void OnIsVisible()
        {
            // Forwards every visibility change to IsVisibleChanged after the base handling.
            base.OnIsVisible();
            IsVisibleChanged?.Invoke(this, IsVisible);
        }

        protected override void DoDispose()
        {
            try
            {
                // Handlers are removed first, so no accept or cancel arriving during teardown can
                // restart the timer. Any exception is logged and swallowed.
                TerminalLive.LiveOpenChangedEvent -= OnTerminalLiveChanged;
                _liveTalkingManager.CancelLiveTalkingReceived -= OnLiveTalkingCancelled;
                _liveTalkingManager.AcceptLiveTalkingReceived -= OnAcceptLiveTalkingReceived;
                IsFullScreen = false;
                ChatLives.ForEach(l => l.Dispose());
                TerminalLive.Dispose();
                IsVisible = false;
                _timer.Stop();
                _timer.Dispose();
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("Close chat live talking view error {0}", e));
            }
        }
    }

    /// <summary>
    /// Adds a fallback image to the base live view model; InitializeAvatars sets it.
    /// </summary>
    class ChatLiveViewModel : LiveViewModel
    {
        public byte[] DefaultImageSource { get; set; }


        public ChatLiveViewModel( LiveBase live):base(live)
        {
        }
    }
}
