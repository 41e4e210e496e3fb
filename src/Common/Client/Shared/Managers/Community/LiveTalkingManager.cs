/*
 * Tracks a single live call at a time for the signed-in account, and drives the local push stream
 * and the remote play stream for it. Server messages arrive through the four message center events
 * subscribed in the constructor, and user actions arrive through the public async methods. Both
 * paths replace CurrentLiveTalking only while holding _currentLiveTalkingLocker. A call is created
 * either by an outgoing request or by an incoming start, and then becomes Accepted. StartLive then
 * opens the streams and starts a heartbeat. Cancel, reject and log-off stop the heartbeat and the
 * streams and clear the current call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    ///     LiveTalkingManager.
    /// </summary>
    /// <seealso cref="IClientManager" />
    public class LiveTalkingManager : ClientManager, ILiveTalkingManager
    {
        private readonly IPlatformManager _platformManager;
        private readonly IAccountManager _accountManager;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly StringParameter _systemCameraParameter;
        private readonly IDeviceManager _deviceManager;
        private readonly IMessageCenter _messageCenter;
        private readonly SmartDevicePushConfiguration _pushConfiguration;
        /// <summary>
        /// Guards every replacement of the current call. Event handlers raised inside the lock run
        /// while it is still held.
        /// </summary>
        private readonly object _currentLiveTalkingLocker = new object();
        private LiveTalkingInfo _currentLiveTalking;
        /// <summary>
        /// Created by StartLive for the call that has started. The stop paths call Stop on it but
        /// leave the reference in place.
        /// </summary>
        private LiveTalkingHeartrateKeeper _liveTalkingHeartrateKeeper;
        /// <summary>
        /// Pusher used only for the camera preview that EnableCameraPreview toggles. It has a push
        /// configuration only when the SystemCamera parameter exists.
        /// </summary>
        public PushLive CameraPreviewLive { get; }

        /// <summary>
        /// Pushes this account's audio or video to SelfCameralUrl once StartLive runs.
        /// </summary>
        public PushLive SelfCameraLive { get; }

        /// <summary>
        /// Plays the other party's stream from OtherCameraUrl and is given the local pusher in
        /// StartLive.
        /// </summary>
        public ChatPlayLive OtherCameraLive { get; }

        public event EventHandler<string> ChatLiveStarted;
        public event EventHandler CurrentLiveTalkingChanged;
        public event EventHandler<LiveTalkingInfo> StartLiveTalkingReceived;
        public event EventHandler<LiveTalkingInfo> AcceptLiveTalkingReceived;
        public event EventHandler<string> CancelLiveTalkingReceived;
        public event EventHandler<string> StartLiveTalkingFailed;

        /// <summary>
        ///     Gets the current live talking.
        /// </summary>
        /// <value>The current live talking.</value>
        public LiveTalkingInfo CurrentLiveTalking
        {
            get => _currentLiveTalking;
            // Compares by reference, so setting null when the value is already null raises no
            // CurrentLiveTalkingChanged. Where a path clears the call twice, only the first
            // assignment notifies.
            private set
            {
                if (_currentLiveTalking == value)
                {
                    return;
                }
                _currentLiveTalking = value;
                CurrentLiveTalkingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads the microphone, camera and auto-sensitivity parameters from the system manager,
        /// builds the three stream objects and wires up the server message handlers.
        /// </summary>
        public LiveTalkingManager()
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var systemSettings = AppManager.Instance.GetManager<ISystemManager>();
            var micParameter = systemSettings.GetParameter<EnumStringParameter>("SystemMIC");
            _systemCameraParameter = systemSettings.GetParameter<StringParameter>("SystemCamera");
                
            var autoSensitivityParameter = systemSettings.GetParameter<BoolParameter>("SystemMICAutSetAensitivity");
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _deviceManager = platformManager.DeviceManager;
            SelfCameraLive = new PushLive();
            OtherCameraLive = new ChatPlayLive();
            CameraPreviewLive = new PushLive();
            // Without a SystemCamera parameter, the self pusher gets a configuration with no
            // microphone or sensitivity parameters, and the preview pusher gets no configuration
            // at all.
            if (_systemCameraParameter != null)
            {
                _pushConfiguration = new SmartDevicePushConfiguration(PushSourceModule.Chat, micParameter, null,
                    autoSensitivityParameter,_systemCameraParameter);
                SelfCameraLive.SetPushConfiguration(_pushConfiguration);
                CameraPreviewLive.SetPushConfiguration(new SmartDevicePushConfiguration(PushSourceModule.Chat, micParameter, null,
                    autoSensitivityParameter, _systemCameraParameter, true));
            }
            else
            {
                _pushConfiguration = new SmartDevicePushConfiguration(PushSourceModule.Chat, null, null,
                    null);
                SelfCameraLive.SetPushConfiguration(_pushConfiguration);
            }

            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            // OnDisposeManagedResource removes these same four handlers.
            _miviVelClientManager.MessageCenter.CancelLiveTalkingReceived += OnCancelLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.AcceptLiveTalkingReceived += OnAcceptLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.StartLiveTalkingReceived += OnStartLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.StartLiveTalkingFailed += OnStartLiveTalkingFailed;
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _messageCenter = _miviVelClientManager.MessageCenter;
        }

        private void OnStartLiveTalkingFailed(object sender, string e)
        {
            StartLiveTalkingFailed?.Invoke(this, e);
        }

        /// <summary>
        /// Requires CurrentLiveTalking to be set, because it reads the call's state, mode, start
        /// time and chat table. For example, a Speech call started 5 min 7 s ago gives
        /// "SENDLIVETALKING:Speech:TalkTime 05:07" when senderId is the current account. A span of
        /// 1 h 2 min 3 s switches to the "01:02:03" form.
        /// </summary>
        private void AddLocalLiveTalkingChatMessage(string senderId)
        {
            var isFromSelf = senderId == _accountManager.CurrentAccountDetail.Id;
            string information;
            var prefix = isFromSelf ? "SENDLIVETALKING:" : "LIVETALKING:";
            if (CurrentLiveTalking.State == LiveTalkingState.Cancelled)
            {
                information = $"{prefix}{CurrentLiveTalking.LiveTalkingMode}:HasCancelled";
            }
            else
            {
                var span = DateTime.UtcNow - CurrentLiveTalking.StartedTime;
                var format = span.Hours > 0 ? "hh\\:mm\\:ss" : "mm\\:ss";
                information = $"{prefix}{CurrentLiveTalking.LiveTalkingMode}:TalkTime {span.ToString(format)}";
            }
            // The body is the text after the last ';', or the whole text when there is none.
            var htmlBody = information.Split(';').LastOrDefault();
            var message = new LiveTalkingChatMessage(IdHelper.Generate<string>(), CurrentLiveTalking.ChatTableId, senderId, information, htmlBody, DateTime.UtcNow, isFromSelf);
            _messageCenter.AddChatMessage(message);
        }

        /// <summary>
        /// Stops the heartbeat before taking the lock. It raises CancelLiveTalkingReceived and adds
        /// a local chat message sent by the current account, but sends no cancel to the server. The
        /// call is cleared even if these steps throw.
        /// </summary>
        public void StopLivetalkingWhenLogOff()
        {
            StopLiveTalkingHeartrateKeeper();

            lock (_currentLiveTalkingLocker)
            {
                try
                {
                    if (CurrentLiveTalking != null)
                    {
                        StopLives();
                        CancelLiveTalkingReceived?.Invoke(this, CurrentLiveTalking.ChatTableId);
                        // Runs while CurrentLiveTalking is still set, because the message is built
                        // from it. The finally block clears it afterwards.
                        AddLocalLiveTalkingChatMessage(_accountManager.CurrentAccountDetail.Id);
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLineError($"StopLivetalkingWhenLogOff error {exception}");
                }
                finally
                {
                    CurrentLiveTalking = null;
                }
            }
        }

        /// <summary>
        /// Copies the accepted call's details into the current call and may start the streams.
        /// </summary>
        private void OnAcceptLiveTalkingReceived(object sender, LiveTalkingInfo e)
        {
            lock (_currentLiveTalkingLocker)
            {
                try
                {
                    // An accept from this account but from a different login source means the call
                    // was answered elsewhere. So this client drops its call and forwards the
                    // server's info instead of its own.
                    if (e.IsFromSelf && e.AnsweredSource != _platformManager.LoginSource)
                    {
                        CurrentLiveTalking = null;
                        AcceptLiveTalkingReceived?.Invoke(this, e);
                        return;
                    }
                    // Accepts for any other chat table, or arriving with no current call, are
                    // ignored.
                    if (CurrentLiveTalking != null && e.ChatTableId == CurrentLiveTalking.ChatTableId)
                    {
                        CurrentLiveTalking.SenderId = e.SenderId;
                        CurrentLiveTalking.TargetId = e.TargetId;
                        CurrentLiveTalking.LiveTalkingMode = e.LiveTalkingMode;
                        CurrentLiveTalking.State = LiveTalkingState.Accepted;
                        CurrentLiveTalking.OtherCameraUrl = e.OtherCameraUrl;
                        CurrentLiveTalking.SelfCameralUrl = e.SelfCameralUrl;
                        AcceptLiveTalkingReceived?.Invoke(this, CurrentLiveTalking);
                        
                        _deviceManager?.UpdateLiveTalkingDevices();

                        // Only the personal computer source opens the streams at once. On other
                        // sources StartLive has to be called separately.
                        if (_platformManager.LoginSource == LoginSource.PersonalComputer)
                        {
                            StartLive();
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLineError($"Handle accept live talking message error {exception}");
                }
            }
        }

        /// <summary>
        /// Takes no lock itself; when called from OnAcceptLiveTalkingReceived it runs under that
        /// handler's lock.
        /// </summary>
        public void StartLive()
        {
            try
            {
                // Does nothing unless a call exists, is Accepted and has not yet been started.
                if (CurrentLiveTalking == null || CurrentLiveTalking.State != LiveTalkingState.Accepted || CurrentLiveTalking.IsStarted)
                {
                    return;
                }
                CurrentLiveTalking.StartedTime = DateTime.UtcNow;
                // IsStarted is set before the streams open. A repeated call, or a call after an
                // exception further down, therefore returns at the guard.
                CurrentLiveTalking.IsStarted = true;
                // Any mode other than Speech is pushed as video.
                var pushMode = CurrentLiveTalking.LiveTalkingMode == LiveTalkingMode.Speech ? PushMode.Audio : PushMode.Video;
                if (_pushConfiguration != null)
                {
                    _pushConfiguration.PushMode = pushMode;
                }
                SelfCameraLive.LiveUrl = CurrentLiveTalking.SelfCameralUrl;
                OtherCameraLive.LiveUrl = CurrentLiveTalking.OtherCameraUrl;
                OtherCameraLive.ContainsVideo = pushMode == PushMode.Video;
                // The local pusher goes live first and is then handed to the remote player, which
                // goes live last.
                SelfCameraLive.IsLive = true;
                OtherCameraLive.SetPusher(SelfCameraLive.GetPusher());
                OtherCameraLive.IsLive = true;
                
                // A new heartbeat is built on a fresh client leaf for this chat table and the
                // current account on each start.
                _liveTalkingHeartrateKeeper = new LiveTalkingHeartrateKeeper(_miviVelClientManager.LiveTalking.CreateLiveTalkingClientLeaf(), CurrentLiveTalking.ChatTableId, _accountManager.CurrentAccountDetail.Id);
                _liveTalkingHeartrateKeeper.Start();
            }
            catch (Exception exception)
            {
                Logger.WriteLineError($"Start chat live error {exception}");
            }
        }
        /// <summary>
        /// Adopts an incoming call only when it targets the current account; otherwise it just
        /// logs.
        /// </summary>
        private void OnStartLiveTalkingReceived(object sender, LiveTalkingInfo e)
        {
            lock (_currentLiveTalkingLocker)
            {
                try
                {
                    // The device refresh runs for every start message, whether or not it targets
                    // this account.
                    _deviceManager?.UpdateLiveTalkingDevices();
                    if (e.TargetId == _accountManager.CurrentAccountDetail.Id)
                    {
                        // Raised before CurrentLiveTalking is replaced, so handlers still see the
                        // previous call.
                        StartLiveTalkingReceived?.Invoke(this, e);
                        CurrentLiveTalking = new LiveTalkingInfo(e.ChatTableId, e.LiveTalkingMode, e.SenderId, e.TargetId, e.IsFromSelf, e.SelfCameralUrl, e.OtherCameraUrl);
                    }
                    else
                    {
                        Logger.WriteLineInfo($"Live talking target id {e.TargetId} is not account id {_accountManager.CurrentAccountDetail.Id}");
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLineError($"Handle start live talking message error {exception}");
                }
            }
        }

        /// <summary>
        /// Cancels for a chat table other than the current call's leave everything untouched.
        /// </summary>
        private void OnCancelLiveTalkingReceived(object sender, CancelLiveTalkingEventArgs e)
        {
            // The heartbeat is stopped only when the cancel is for the current chat table.
            lock (_currentLiveTalkingLocker)
            {
                var isCurrent = false;
                try
                {
                    isCurrent = CurrentLiveTalking != null && CurrentLiveTalking.ChatTableId == e.ChatTableId;
                    if (isCurrent)
                    {
                        StopLiveTalkingHeartrateKeeper();
                        StopLives();
                        CurrentLiveTalking = null;
                        CancelLiveTalkingReceived?.Invoke(this, e.ChatTableId);
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLineError($"Handle cancel live talking message error {exception}");
                }
                finally
                {
                    // The current call is cleared only when the cancel named its chat table.
                    if (isCurrent)
                    {
                        CurrentLiveTalking = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the thread pool and returns the server call's result, or false if an exception
        /// is caught.
        /// </summary>
        public async Task<bool> StartLiveTalking(string chatTableId, string senderId, string targetId, LiveTalkingMode liveTalkingMode)
        {
            return await Task.Run(() =>
            {
                lock (_currentLiveTalkingLocker)
                {
                    try
                    {
                        _deviceManager?.UpdateLiveTalkingDevices();
                        // The outgoing call is recorded before the request is sent, with
                        // IsFromSelf false and no URLs. The URLs arrive later through
                        // OnAcceptLiveTalkingReceived. The call stays recorded whether the request
                        // returns false or throws.
                        CurrentLiveTalking = new LiveTalkingInfo(chatTableId, liveTalkingMode, senderId, targetId, false, null, null);
                        return _miviVelClientManager.LiveTalking.StartLiveTalking(chatTableId, senderId, targetId, liveTalkingMode);
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteLineError($"Start live talking error {exception}");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Stops the heartbeat on the caller's thread, then does the rest on the thread pool under
        /// the lock.
        /// </summary>
        public async Task CancelLiveTalking(string chatTableId, string senderId)
        {
            StopLiveTalkingHeartrateKeeper();
            await Task.Run(() =>
            {
                lock (_currentLiveTalkingLocker)
                {
                    try
                    {
                        // Cleared before the streams stop and the cancel is sent, so
                        // CurrentLiveTalkingChanged fires first. The assignment in finally then
                        // raises nothing more.
                        CurrentLiveTalking = null;
                        StopLives();
                        _miviVelClientManager.LiveTalking.CancelLiveTalking(chatTableId, senderId);
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteLineError($"Cancel live talking error {exception}");
                    }
                    finally
                    {
                        CurrentLiveTalking = null;
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing when there is no current call, apart from stopping the heartbeat. Otherwise
        /// it cancels that call with the current account as sender.
        /// </summary>
        public async Task CancelCurrentLiveTalking()
        {
            StopLiveTalkingHeartrateKeeper();
            await Task.Run(() =>
            {
                lock (_currentLiveTalkingLocker)
                {
                    try
                    {
                        if (CurrentLiveTalking == null)
                        {
                            return;
                        }
                        // The id is captured before clearing, because the server cancel needs it
                        // afterwards.
                        var chatTableId = CurrentLiveTalking.ChatTableId;
                        CurrentLiveTalking = null;
                        StopLives();
                        _miviVelClientManager.LiveTalking.CancelLiveTalking(chatTableId, _accountManager.CurrentAccountDetail.Id);
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteLineError($"Cancel current live talking error {exception}");
                    }
                    finally
                    {
                        CurrentLiveTalking = null;
                    }
                }
            });
        }

        /// <summary>
        /// Stops the streams and sends the reject without checking that chatTableId matches the
        /// current call. It then clears whatever call is current.
        /// </summary>
        public async Task RejectLiveTalking(string chatTableId)
        {
            StopLiveTalkingHeartrateKeeper();

            await Task.Run(() =>
            {
                lock (_currentLiveTalkingLocker)
                {
                    try
                    {
                        StopLives();
                        _miviVelClientManager.LiveTalking.RejectLiveTalking(chatTableId);
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteLineError($"Reject live talking error {exception}");
                    }
                    finally
                    {
                        CurrentLiveTalking = null;
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing when there is no current call. It does not check that chatTableId matches
        /// that call.
        /// </summary>
        public async Task AcceptLiveTalking(string chatTableId)
        {
            await Task.Run(() =>
            {
                lock (_currentLiveTalkingLocker)
                {
                    try
                    {
                        if (CurrentLiveTalking == null)
                        {
                            return;
                        }
                        // The accept is sent before the local state changes. If it throws, the
                        // call stays un-accepted and no events fire.
                        _miviVelClientManager.LiveTalking.AcceptLiveTalking(chatTableId);
                        CurrentLiveTalking.State = LiveTalkingState.Accepted;
                        AcceptLiveTalkingReceived?.Invoke(this, CurrentLiveTalking);

                        // StartLive is not called here.
                        ChatLiveStarted?.Invoke(this, CurrentLiveTalking?.ChatTableId);

                        Logger.WriteLineInfo($"SelfUrl:{CurrentLiveTalking.SelfCameralUrl}");
                        Logger.WriteLineInfo($"OtherUrl:{CurrentLiveTalking.OtherCameraUrl}");
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteLineError($"Accept {chatTableId} live talking error {exception}");
                    }
                }
            });
        }

        /// <summary>
        /// Affects only the preview pusher, not the call streams.
        /// </summary>
        public void EnableCameraPreview(bool enablePreview)
        {
            CameraPreviewLive.EnablePreview = enablePreview;
        }

        /// <summary>
        /// Stops both call streams and disposes the remote player. The preview pusher is left
        /// alone, and StartLive later reuses these same instances.
        /// </summary>
        private void StopLives()
        {
            SelfCameraLive.IsLive = false;
            OtherCameraLive.IsLive = false;
            OtherCameraLive.Dispose();
        }

        /// <summary>
        /// Stops any heartbeat and detaches the four handlers added in the constructor.
        /// </summary>
        protected override void OnDisposeManagedResource()
        {
            StopLiveTalkingHeartrateKeeper();

            _miviVelClientManager.MessageCenter.CancelLiveTalkingReceived -= OnCancelLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.StartLiveTalkingReceived -= OnStartLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.AcceptLiveTalkingReceived -= OnAcceptLiveTalkingReceived;
            _miviVelClientManager.MessageCenter.StartLiveTalkingFailed -= OnStartLiveTalkingFailed;
        }

        /// <summary>
        /// Delegates to the platform camera helper, and does nothing when either the platform
        /// manager or the helper is null.
        /// </summary>
        public void SwitchCamera()
        {
            if (SelfCameraLive != null) 
            {
                _platformManager?.CameraHelper?.SwitchCamera();
            }
        }

        /// <summary>
        /// Each call flips the mute state of the local pusher.
        /// </summary>
        public void SetMute()
        {
            if (SelfCameraLive != null)
            {
                SelfCameraLive.IsMute = !SelfCameraLive.IsMute;
            }
        }

        private void StopLiveTalkingHeartrateKeeper()
        {
            _liveTalkingHeartrateKeeper?.Stop();
        }
    }

    /// <summary>
    /// Holds a message list, stored by reference as given, together with a chat table that is set
    /// later.
    /// </summary>
    internal class ChatTableData
    {
        public ChatTableData(System.Collections.Generic.List<LocalMessage> messages)
        {
            Messages = messages;
        }

        public LocalChatTable ChatTable { get; set; }
        public System.Collections.Generic.List<LocalMessage> Messages { get; }
    }
}
