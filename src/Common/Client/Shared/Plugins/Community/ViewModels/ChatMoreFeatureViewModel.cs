/*
 * Backs the panel of extra actions beside the chat input for one chat table: picking images, live
 * relay, sharing an exam record, and real-time speech or video calls. Each command handler hides
 * this panel. It checks the live-talking state, and for calls also platform permissions and
 * connectivity, before opening a page through the UI manager. Pages opened here report back
 * through events (TerminalSelected, ImagesPicked, PropertyChanged), and those handlers send chat
 * messages through the message manager. The exam record page is kept in a field so its handler can
 * be swapped when a new one opens. The speech and video commands are hidden for group tables.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.Albume;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

#endregion

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    ///     发送消息界面右侧的消息功能显示界面
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantEmptyObjectCreationArgumentList"), ComVisible(false)]
    class ChatMoreFeatureViewModel : ViewModel
    {
        /// <summary>
        /// The chat table every started session and sent message refers to by Id; it also supplies
        /// IsGroup and the member list used to find the call target.
        /// </summary>
        private readonly LocalChatTable _localChatTable;
        private readonly IUIManager _uiManager;
        private readonly IMessageManager _messageManager;
        private readonly ILiveTalkingManager _liveTalkingManager;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly IPlatformManager _platformManager;
        private readonly IAccountManager _accountManager;
        private readonly IContactsManager _contactsManager;

        /// <summary>
        /// The last exam record page opened from here, kept only so its PropertyChanged handler can
        /// be detached before a new page replaces it.
        /// </summary>
        private RemedicalTabViewModel _remedicalPageViewModel;

        /// <summary>
        /// 是否在通信正在发送
        /// </summary>
        public bool IsAudioMessageInProgress { get; set; }

        /// <summary>
        ///     从相册选择图片命令
        /// </summary>
        public ButtonCommand ChooseImagesCommand { get; }
        /// <summary>
        /// 现场转播命令
        /// </summary>
        public ButtonCommand LiveCommand { get; }
        /// <summary>
        /// 快速会诊命令
        /// </summary>
        public ButtonCommand ExamRecordCommand { get; }
        /// <summary>
        /// 实时语音命令
        /// </summary>
        public ButtonCommand RealTimeSpeechCommand { get; }
        
        /// <summary>
        /// 实时视频命令
        /// </summary>
        public ButtonCommand RealTimeVideoCommand { get; }

        /// <summary>
        /// Read in the constructor, so it reflects the table's group flag at the moment the
        /// commands are built.
        /// </summary>
        public bool IsGroup => _localChatTable.IsGroup;

        /// <summary>
        /// _localChatTable must be assigned before the commands are created, because the IsVisible
        /// initialisers for speech and video read IsGroup from it.
        /// </summary>
        public ChatMoreFeatureViewModel(LocalChatTable localChatTable)
        {
            _localChatTable = localChatTable;

            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            _messageManager = AppManager.Instance.GetManager<IMessageManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            ChooseImagesCommand = new ButtonCommand(OnChooseImagesCommandExecute, "Images");

            LiveCommand = new ButtonCommand(OnLiveCommandExecute, "Live");

            ExamRecordCommand = new ButtonCommand(OnExamRecordExecute, "Remedical");
            // Speech and video are offered only for one-to-one tables, since the handlers call a
            // single other member of the table.
            RealTimeSpeechCommand = new ButtonCommand(OnRealTimeSpeech, "RealTimeSpeech") { IsVisible = !IsGroup };
            RealTimeVideoCommand = new ButtonCommand(OnRealTimeVideo, "RealTimeVideo") { IsVisible = !IsGroup };
        }

        /// <summary>
        /// Order of checks: mobile permissions, then hide the panel, then connection, pending audio
        /// message, and an accepted session. Only after all of these is a video session started and
        /// the sender page shown.
        /// </summary>
        private async void OnRealTimeVideo(object obj)
        {
            //如果是iOS/Android客户端则需要动态判断权限
            if (_platformManager.OSType == OSType.Android || _platformManager.OSType == OSType.IOS)
            {
                // Camera is asked first and record-audio only if the camera was granted; a denial
                // returns before IsVisible is cleared, so the panel stays open.
                if (!await _platformManager.PermissionsHelper.RequestPermissionsCamera.Invoke()) return;
                if (!await _platformManager.PermissionsHelper.RequestPermissionsRecordAudio.Invoke()) return;
            }
            IsVisible = false;

            //先判断网络稳定性
            if (!_miviVelClientManager.IsConnected)
            {
                _uiManager.ShowHintMessage("NetworkDisconnection");
                return;
            }
            //音频消息正在处理中
            if (IsAudioMessageInProgress)
            {
                _uiManager.ShowHintMessage("IsAudioMessageInProgress");
                return;
            }
            //已经存在通信则禁止再次发送声音
            if (_liveTalkingManager.CurrentLiveTalking != null &&
                _liveTalkingManager.CurrentLiveTalking.State == Protocol.Infrastructures.LiveTalkingState.Accepted)
            {
                // The hint key follows the existing session's mode: Speech gives
                // "SpeechChatingInProgress", any other mode gives "VideoChatingInProgress".
                _uiManager.ShowHintMessage(_liveTalkingManager.CurrentLiveTalking.LiveTalkingMode ==
                                           LiveTalkingMode.Speech
                    ? "SpeechChatingInProgress"
                    : "VideoChatingInProgress");
                return;
            }

            var account = _accountManager.CurrentAccountDetail;

            // The target is the first member whose Id differs from the current account, which in a
            // one-to-one table is the other party; if there is no such member, a null MemberId is
            // passed on.
            var chatTarget = _localChatTable.TableMembers.FirstOrDefault(f => f.MemberId != account.Id);

            // The sender page is shown only when the manager reports that the session started; on
            // false the handler just returns.
            if (!await _liveTalkingManager.StartLiveTalking(_localChatTable.Id, account.Id, chatTarget?.MemberId,
                LiveTalkingMode.Video))
            {
                return;
            }

            await _uiManager.ShowPageAsync<ILiveTalkingSenderPageViewModel>(
                new LiveTalkingSenderPageViewModel(_localChatTable, LiveTalkingMode.Video));
        }

        /// <summary>
        /// Same flow as the video handler, but only record-audio permission is requested; the
        /// &amp;&amp; means the request runs only on Android or iOS.
        /// </summary>
        private async void OnRealTimeSpeech(object obj)
        {
            //如果是iOS/Android客户端则需要动态判断录音权限
            if ((_platformManager.OSType == OSType.Android || _platformManager.OSType == OSType.IOS)
                && !await _platformManager.PermissionsHelper.RequestPermissionsRecordAudio.Invoke())
            {
                return;
            }

            IsVisible = false;

            //先判断网络稳定性
            if (!_miviVelClientManager.IsConnected)
            {
                _uiManager.ShowHintMessage("NetworkDisconnection");
                return;
            }
            //音频消息正在处理中
            if (IsAudioMessageInProgress)
            {
                _uiManager.ShowHintMessage("IsAudioMessageInProgress");
                return;
            }
            //已经存在通信则禁止再次发送声音
            if (_liveTalkingManager.CurrentLiveTalking != null &&
                _liveTalkingManager.CurrentLiveTalking.State == Protocol.Infrastructures.LiveTalkingState.Accepted)
            {
                _uiManager.ShowHintMessage(_liveTalkingManager.CurrentLiveTalking.LiveTalkingMode ==
                                           LiveTalkingMode.Speech
                    ? "SpeechChatingInProgress"
                    : "VideoChatingInProgress");
                return;
            }

            var account = _accountManager.CurrentAccountDetail;

            var chatTarget = _localChatTable.TableMembers.FirstOrDefault(f => f.MemberId != account.Id);

            if (!await _liveTalkingManager.StartLiveTalking(_localChatTable.Id, account.Id, chatTarget?.MemberId,
                LiveTalkingMode.Speech))
            {
                return;
            }

            await _uiManager.ShowPageAsync<ILiveTalkingSenderPageViewModel>(
                new LiveTalkingSenderPageViewModel(_localChatTable, LiveTalkingMode.Speech));
        }

        /// <summary>
        /// Unlike the call handlers, any current live talking blocks sharing, whatever its state,
        /// and no connection check is made.
        /// </summary>
        private async void OnExamRecordExecute(object obj)
        {
            IsVisible = false;
            if (_liveTalkingManager.CurrentLiveTalking != null)
            {
                _uiManager.ShowHintMessage(_liveTalkingManager.CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech
                        ? "SpeechChatingInProgress"
                        : "VideoChatingInProgress");
                return;
            }
            // Detaching first means an earlier exam record page can no longer send a message when
            // its selection changes.
            if (_remedicalPageViewModel != null)
            {
                _remedicalPageViewModel.PropertyChanged -= OnRemedicalPagePropertyChanged;
            }
            _remedicalPageViewModel = new RemedicalTabViewModel { IsInShareMode = true };
            // Selections made on the page arrive through this PropertyChanged subscription rather
            // than through a return value from ShowPageAsync.
            _remedicalPageViewModel.PropertyChanged += OnRemedicalPagePropertyChanged;
            await _uiManager.ShowPageAsync<IRemedicalPageViewModel>(_remedicalPageViewModel);
        }

        /// <summary>
        /// Sends one exam-record message each time the page's SelectedExamRecord changes to a
        /// record with a non-null Model; other property changes are ignored.
        /// </summary>
        private void OnRemedicalPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {//响应分享病历回调
            if (e.PropertyName == nameof(RemedicalTabViewModel.SelectedExamRecord))
            {
                if (!(sender is RemedicalTabViewModel model))
                    return;
                if (model.SelectedExamRecord == null)
                    return;
                var record = model.SelectedExamRecord.Model;
                if (record != null)
                {
                    var patientName = record.PatientName;
                    // Every semicolon in the patient name becomes "&", e.g. "Li;Wang" is sent as
                    // "Li&Wang".
                    if (patientName.Contains(";"))
                    {
                        patientName = patientName.Replace(";", "&");
                    }
                    // Each message gets a fresh generated Id, and the patient info passed on is
                    // what GetPatientInfoByUserPermission returns for the cleaned name.
                    _messageManager.SendMessage(new ExamRecordMessageParameter(IdHelper.Generate<string>(),
                        _localChatTable.Id,
                        record.Id,
                        ExamDataViewModel.GetPatientInfoByUserPermission(patientName), record.OrgnizationDescription, record.TerminalDescription));
                }
            }
        }

        private async void OnLiveCommandExecute(object obj)
        {
            IsVisible = false;

            //手机客户端直接进行直播
            if (_liveTalkingManager.CurrentLiveTalking != null && _platformManager.LoginSource == Protocol.Infrastructures.LoginSource.MobileDevice)
            {
                LiveCommandExecute?.Invoke(this, EventArgs.Empty);
                return;
            }
            //获取展示的终端
            var chooseTerminalPage = new ChooseTerminalPageViewModel();
            chooseTerminalPage.TerminalSelected += OnLive;
            await _uiManager.ShowPageAsync<IChooseTerminalPageViewModel>(chooseTerminalPage);
        }

        private void OnLive(object sender, TerminalItemViewModel terminal)
        {
            // The content joins terminal Id and display name with a colon, e.g. Id "t1" and name
            // "Room 2" give "t1:Room 2".
            _messageManager.SendMessage(new LiveMessageParameter(IdHelper.Generate<string>(), _localChatTable.Id,
                $"{terminal.Id}:{terminal.TerminalDisplayName}"));
        }


        private async void OnChooseImagesCommandExecute(object obj)
        {
            IsVisible = false;
            // Any current live talking blocks image picking and shows the hint for its mode.
            if (_liveTalkingManager.CurrentLiveTalking != null)
            {
                _uiManager.ShowHintMessage(_liveTalkingManager.CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech
                    ? "SpeechChatingInProgress"
                    : "VideoChatingInProgress");
                return;
            }
            var galleryPageViewModel = new GalleryPageViewModel(true);
            // Picked images come back through ImagesPicked, not from the awaited ShowPageAsync
            // call.
            galleryPageViewModel.ImagesPicked += OnImagePicked;
            await _uiManager.ShowPageAsync<IGalleryPageViewModel>(galleryPageViewModel);
        }

        private void  OnImagePicked(object sender, IEnumerable<string> imagePaths)
        {
            // Sends run on a thread-pool thread, one image message per path in the order given.
            // The handler returns before any of them finish.
            Task.Run(() =>
            {
                foreach (var imagePath in imagePaths)
                {
                    SendMessageHelper.SendImageMessage(_localChatTable.Id, imagePath);
                }
            });
        }

        /// <summary>
        /// Raised only from the mobile branch of OnLiveCommandExecute.
        /// </summary>
        public event EventHandler LiveCommandExecute;
    }
}
