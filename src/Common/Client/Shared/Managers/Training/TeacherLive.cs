/*
 * Coordinates the teacher's three push sources for a course, Screen, Camera and Terminal, so that
 * normally only one of them carries microphone audio while the others stay muted. The constructor
 * builds push configurations from system parameters and registers one mute policy per source. When
 * a course becomes current, each source's live-stopped and live-started events and the camera and
 * capture card parameter changes are subscribed, and they are unsubscribed again before the course
 * changes. When the audio-carrying source stops, its policy picks a muted live source to receive
 * the audio, and a source that starts while every source is muted takes it. Course start, finish
 * and live-state changes go to the training service and to the TrainingManager's course records.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.Teaching;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class TeacherLive : TrainingLiveBase<CoursePushLive>
    {
        private readonly TrainingManager _manager;
        private readonly StringParameter _cameraParameter;
        private readonly StringParameter _terminalParameter;
        private bool _enableNewMessageNote;
        private readonly BoolParameter _enableNewMessageNoteParam;

        public event EventHandler DeviceConfigFinished;
        public CameraPreviewer CameraPreviewer { get; }
        public TerminalLivePreviewer TerminalLivePreviewer { get; }

        /// <summary>
        /// Reads and writes the stored parameter directly; a write saves user settings only when
        /// the value really changes, so assigning the same value again causes no save.
        /// </summary>
        public bool EnableNewMessageNote
        {
            get { return _enableNewMessageNoteParam.Value; }
            set
            {
                if (_enableNewMessageNoteParam.Value != value)
                {
                    _enableNewMessageNoteParam.Value = value;
                    AppManager.Instance.GetManager<ISystemManager>().SaveUserSetting();
                }
            }
        }

        public TeacherLive(ITraining training, TrainingManager manager) : base(training)
        {
            Terminal = new TerminalLive();
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            var micPara = systemManager.GetParameter<EnumStringParameter>("MIC");
            var micAuto = systemManager.GetParameter<BoolParameter>("MICAutSetAensitivity");
            var pcSpeaker = systemManager.GetParameter<BoolParameter>("CollectPCSpeaker");
            _terminalParameter = systemManager.GetParameter<StringParameter>("CaptureCard");
            _cameraParameter = systemManager.GetParameter<StringParameter>("Camera");
            _enableNewMessageNoteParam = systemManager.GetParameter<BoolParameter>("EnableNewMessageNote");
            _manager = manager;

            // Priorities are Screen 3, Camera 2, Terminal 1, the same Screen, Camera, Terminal
            // order in which ReStartLive looks for the unmuted source and in which ResetMuteState
            // gives Screen the audio.
            Screen.AudioPriority = 3;
            Camera.AudioPriority = 2;
            Terminal.AudioPriority = 1;

            TerminalLivePreviewer = new TerminalLivePreviewer();
            CameraPreviewer = new CameraPreviewer(_cameraParameter);

            // Push configurations are set only when all five parameters exist; if any one is
            // missing, no source or previewer gets a configuration here. Screen gets a screen
            // configuration with a false last flag, while each device-backed target gets true and
            // its own device parameter, the terminal previewer sharing the capture card parameter
            // with Terminal.
            if (micPara != null
                && micAuto != null
                && pcSpeaker != null
                && _cameraParameter != null
                && _terminalParameter != null)
            {

                Screen.SetPushConfiguration(new SmartScreenPushConfiguration(PushSourceModule.Training,
                     micPara, pcSpeaker, micAuto, false));
                Camera.SetPushConfiguration(new SmartDevicePushConfiguration(PushSourceModule.Training,
                    micPara, pcSpeaker, micAuto, _cameraParameter, true));
                Terminal.SetPushConfiguration(new SmartDevicePushConfiguration(PushSourceModule.Training,
                   micPara, pcSpeaker, micAuto, _terminalParameter, true));
                TerminalLivePreviewer.SetPushConfiguration(new SmartDevicePushConfiguration(PushSourceModule.Training,
                   micPara, pcSpeaker, micAuto, _terminalParameter, true));
                CameraPreviewer.SetPushConfiguration(new SmartDevicePushConfiguration(PushSourceModule.Training,
                   micPara, pcSpeaker, micAuto, _cameraParameter, true));
            }

            // _mutePolicies is declared further down but already exists here, because field
            // initializers run before the constructor body; the keys match the LiveMode chosen in
            // OnAfterLiveStopped.
            _mutePolicies.Add(LiveMode.Screen, new ScreenMutePolicy(this));
            _mutePolicies.Add(LiveMode.Camera, new CameraMutePolicy(this));
            _mutePolicies.Add(LiveMode.Terminal, new TerminalMutePolicy(this));

        }
        /// <summary>
        /// Result of a mute policy: the source that should receive the audio, or None.
        /// </summary>
        private enum LiveDeivce
        {
            Screen,
            Camera,
            Terminal,
            None
        }
        /// <summary>
        /// Base for the per-source policies; each helper counts a source as a candidate only when
        /// it exists, is live and is currently muted, so a stopped source or the one already
        /// carrying audio is never picked.
        /// </summary>
        private abstract class BaseMutePolicy : IMutePolicy
        {
            protected readonly TeacherLive TeacherLive;

            protected BaseMutePolicy(TeacherLive teacherLive)
            {
                TeacherLive = teacherLive;
            }
            public abstract LiveDeivce NeedAtachAudio(bool stopped);

            protected bool IsScreenMute()
            {
                if (TeacherLive.Screen != null && TeacherLive.Screen.IsLive && TeacherLive.Screen.IsMute)
                    return true;
                return false;
            }
            protected bool IsCameraMute()
            {
                if (TeacherLive.Camera != null && TeacherLive.Camera.IsLive && TeacherLive.Camera.IsMute)
                    return true;
                return false;
            }
            protected bool IsTerminalMute()
            {
                // The terminal counts only while it pushes through its own pusher; when
                // IsTerminalLive is true (play mode) it is never chosen.
                var terminalLive = TeacherLive.Terminal as TerminalLive;
                if (terminalLive != null && !terminalLive.IsTerminalLive && terminalLive.IsLive && terminalLive.IsMute)
                    return true;
                return false;
            }
        }
        private interface IMutePolicy
        {
            LiveDeivce NeedAtachAudio(bool stopped);
        }
        private class ScreenMutePolicy : BaseMutePolicy
        {
            public ScreenMutePolicy(TeacherLive teacherLive) : base(teacherLive)
            {
            }

            /// <summary>
            /// stopped is true only when the stopping Screen was carrying audio. Camera is
            /// preferred; Terminal is chosen only if Camera is not live at all. Example: Camera
            /// live and muted gives Camera; Camera off and Terminal pushing muted gives Terminal;
            /// both off gives None.
            /// </summary>
            public override LiveDeivce NeedAtachAudio(bool stopped)
            {
                if (stopped)
                {
                    if (IsCameraMute())
                        return LiveDeivce.Camera;
                    if (!TeacherLive.Camera.IsLive && IsTerminalMute())
                        return LiveDeivce.Terminal;
                }
                return LiveDeivce.None;
            }
        }
        private class CameraMutePolicy : BaseMutePolicy
        {
            public CameraMutePolicy(TeacherLive teacherLive) : base(teacherLive)
            {
            }

            /// <summary>
            /// Same rule for a stopping Camera: Screen is preferred, and Terminal is chosen only
            /// when Screen is not live.
            /// </summary>
            public override LiveDeivce NeedAtachAudio(bool stopped)
            {
                if (stopped)
                {
                    if (IsScreenMute())
                        return LiveDeivce.Screen;
                    if (!TeacherLive.Screen.IsLive && IsTerminalMute())
                        return LiveDeivce.Terminal;
                }
                return LiveDeivce.None;
            }
        }
        private class TerminalMutePolicy : BaseMutePolicy
        {
            public TerminalMutePolicy(TeacherLive teacherLive) : base(teacherLive)
            {
            }

            /// <summary>
            /// Same rule for a stopping Terminal: Screen first, then Camera only when Screen is not
            /// live.
            /// </summary>
            public override LiveDeivce NeedAtachAudio(bool stopped)
            {
                if (stopped)
                {
                    if (IsScreenMute())
                        return LiveDeivce.Screen;
                    if (!TeacherLive.Screen.IsLive && IsCameraMute())
                        return LiveDeivce.Camera;
                }
                return LiveDeivce.None;
            }
        }

        private Dictionary<LiveMode, IMutePolicy> _mutePolicies = new Dictionary<LiveMode, IMutePolicy>();
        /// <summary>
        /// The mute state is reset before the service call, so Screen holds the audio even if the
        /// start fails; only a Success result marks the course Started, both on CurrentCourse and
        /// in the manager. CurrentCourse must be set.
        /// </summary>
        public async Task<CourseStartedInfo> StartCourseAsync(ChannelDescription courseLiveMode)
        {
            Logger.WriteLineInfo($"Start Course {CurrentCourse.Name}");
            ResetMuteState();
            var result = await Training.StartCourseAsync(CurrentCourse.Id, courseLiveMode);
            if (result.Result == CourseResult.Success)
            {
                CurrentCourse.State = CourseState.Started;
                _manager.UpdateCourseState(CurrentCourse.Id, CourseState.Started);
            }
            return result;
        }
        /// <summary>
        /// Uses the given course id rather than CurrentCourse; on success only the manager's record
        /// moves to HasEnded, and the result is logged either way.
        /// </summary>
        public async Task<CourseResult> FinishCourseAsync(string courseId)
        {
            var result = await Training.FinishCourseAsync(courseId);
            if (result == CourseResult.Success)
            {
                _manager.UpdateCourseState(courseId, CourseState.HasEnded);
            }
            Logger.WriteLineInfo($"Finish Course:{result.ToString()}");
            return result;
        }
        public async Task<bool> ChangeCourseLiveActiveAsync(PushLive pushLive)
        {
            if (CurrentCourse == null)
                throw new Exception("Current course is null");
            // Sources are matched by reference; any instance other than Terminal or Camera is
            // reported as Screen. The source's current IsLive is sent as the active flag.
            var type = pushLive == Terminal ? LiveMode.Terminal : (pushLive == Camera ? LiveMode.Camera : LiveMode.Screen);
            var result = await Training.ChangeCourseLiveActiveAsync(CurrentCourse.Id, type, pushLive.IsLive);
            return result;
        }
        private void OnTerminalChanged(object sender, EventArgs e)
        {
            // Terminal is enabled only while a capture card is selected; a missing parameter or an
            // empty value disables it.
            Terminal.IsEnabled = !string.IsNullOrEmpty(_terminalParameter?.Value);
        }

        private void OnCameraChanged(object sender, EventArgs e)
        {
            // Camera is enabled only while a camera is selected, by the same rule.
            Camera.IsEnabled = !string.IsNullOrEmpty(_cameraParameter?.Value);
        }
        /// <summary>
        /// 推流过程中设备改变，重新获取参数推流
        /// </summary>
        /// <param name="deviceChangedType"></param>
        public void ReStartLive(DeviceChangedType deviceChangedType)
        {
            // The switch runs on a thread-pool task that is not awaited, so this method returns
            // before any restart finishes.
            Task.Run(() =>
            {
                switch (deviceChangedType)
                {
                    // An audio device change restarts only the first unmuted source in Screen,
                    // Camera, Terminal order, which is the one carrying audio; if all three are
                    // muted nothing restarts.
                    case DeviceChangedType.Audio:
                        if (!Screen.IsMute)
                        {
                            Screen.ReStart();
                            break;
                        }

                        if (!Camera.IsMute)
                        {
                            Camera.ReStart();
                            break;
                        }

                        if (!Terminal.IsMute)
                        {
                            Terminal.ReStart();
                        }
                        break;
                    // A camera or capture card change restarts only the matching source, and only
                    // while it is live.
                    case DeviceChangedType.Camera:
                        if (Camera.IsLive)
                        {
                            Camera.ReStart();
                        }
                        break;
                    case DeviceChangedType.Terminal:
                        if (Terminal.IsLive)
                        {
                            Terminal.ReStart();
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// When a source carrying audio stops, its policy picks a muted live source to take over
        /// the audio, then the stopped source itself is muted so no stopped source holds the audio.
        /// </summary>
        private void OnAfterLiveStopped(object sender, EventArgs e)
        {
            var sendMode = sender as PushLive;
            // Only a source that has really stopped is handled; a sender that is not a PushLive,
            // or one still live, leaves everything unchanged.
            if (sendMode == null)
                return;
            if (sendMode.IsLive)
                return;
            IMutePolicy mutePolicy;
            if (sendMode == Screen)
            {
                mutePolicy = _mutePolicies[LiveMode.Screen];
            }
            else if (sendMode == Camera)
            {
                mutePolicy = _mutePolicies[LiveMode.Camera];

            }
            else
            {
                // Any sender that is neither Screen nor Camera uses the Terminal policy.
                mutePolicy = _mutePolicies[LiveMode.Terminal];
            }
            //设置外音
            var deivce = mutePolicy.NeedAtachAudio(sendMode.IsMute == false);
            switch (deivce)
            {
                case LiveDeivce.Screen:
                    Screen?.AttachAudioDivice();
                    break;
                case LiveDeivce.Camera:
                    Camera?.AttachAudioDivice();
                    break;
                case LiveDeivce.Terminal:
                    Terminal?.AttachAudioDivice();
                    break;
            }
            // The stopped source is always muted last, so it no longer counts as the audio holder,
            // and OnBeforeLiveStarted can hand the audio out again once every source is muted.
            sendMode.IsMute = true;
        }
        private void ResetMuteState()
        {
            // Screen starts as the only unmuted source and Camera and Terminal start muted.
            Screen.IsMute = false;
            Camera.IsMute = true;
            Terminal.IsMute = true;
        }

        protected override void OnCurrentCourseChanging()
        {
            // Unsubscribes only when a course was current, mirroring OnCurrentCourseChanged, which
            // subscribes only for a non-null course, so handlers are not attached twice across
            // course switches.
            if (CurrentCourse != null)
            {
                Screen.AfterLiveStopped -= OnAfterLiveStopped;
                Camera.AfterLiveStopped -= OnAfterLiveStopped;
                Terminal.AfterLiveStopped -= OnAfterLiveStopped;

                Screen.BeforeLiveStarted -= OnBeforeLiveStarted;
                Camera.BeforeLiveStarted -= OnBeforeLiveStarted;
                Terminal.BeforeLiveStarted -= OnBeforeLiveStarted;

                if (_cameraParameter != null)
                {
                    _cameraParameter.ValueChanged -= OnCameraChanged;
                }

                if (_terminalParameter != null)
                {
                    _terminalParameter.ValueChanged -= OnTerminalChanged;
                }
            }
            base.OnCurrentCourseChanging();
        }

        private void OnBeforeLiveStarted(object sender, EventArgs e)
        {
            var sendMode = sender as PushLive;
            if (sendMode != null)
            {
                // A starting source takes the audio only when no source holds it; after the last
                // audio holder has stopped and been muted, the next source to start becomes the
                // carrier.
                if (Screen.IsMute && Camera.IsMute && Terminal.IsMute)
                    sendMode.IsMute = false;
            }
        }

        protected override void OnCurrentCourseChanged()
        {
            if (CurrentCourse != null)
            {
                Screen.AfterLiveStopped += OnAfterLiveStopped;
                Camera.AfterLiveStopped += OnAfterLiveStopped;
                Terminal.AfterLiveStopped += OnAfterLiveStopped;

                Screen.BeforeLiveStarted += OnBeforeLiveStarted;
                Camera.BeforeLiveStarted += OnBeforeLiveStarted;
                Terminal.BeforeLiveStarted += OnBeforeLiveStarted;

                if (_cameraParameter != null)
                {
                    _cameraParameter.ValueChanged += OnCameraChanged;
                    // Calling the handler at once sets IsEnabled from the current value without
                    // waiting for a change.
                    OnCameraChanged(_cameraParameter, EventArgs.Empty);
                }

                if (_terminalParameter != null)
                {
                    _terminalParameter.ValueChanged += OnTerminalChanged;
                    // Same immediate sync for the capture card.
                    OnTerminalChanged(_terminalParameter, EventArgs.Empty);
                }
            }
            else
            {
                // With no current course, both previewers are deactivated.
                CameraPreviewer.IsActive = false;
                TerminalLivePreviewer.IsActive = false;
            }
            base.OnCurrentCourseChanged();
        }

        protected override void ChangeUrls()
        {
            // Only the Screen and Camera URLs come from the course channels; Terminal's LiveUrl is
            // not set here, and a missing channel gives a null URL.
            if (CurrentCourse != null)
            {
                Screen.LiveUrl = CurrentCourse.ScreenChannel?.PushUrl;
                Camera.LiveUrl = CurrentCourse.CameraChannel?.PushUrl;
            }
        }

        /// <summary>
        /// Both previewers are deactivated before DeviceConfigFinished is raised, so subscribers
        /// see them inactive.
        /// </summary>
        public void ConfigFinished()
        {
            CameraPreviewer.IsActive = false;
            TerminalLivePreviewer.IsActive = false;
            OnDeviceConfigFinished();
        }

        protected virtual void OnDeviceConfigFinished()
        {
            DeviceConfigFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
