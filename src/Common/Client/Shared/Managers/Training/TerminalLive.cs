/*
 * Feeds the terminal capture device into a course either by pushing it through an internal
 * PushLive or by playing it through a PlayLive, chosen by the TerminalLiveDataSourceType parameter
 * each time the source is bound. A LiveDataSource holds the chosen model and the capture card
 * device id. Binding happens when the source goes live or restarts, and the data source is closed
 * when a live source is about to change state and on restart. After each live change or restart
 * the service gets the course id, source type, device id and live state. Audio is routed by muting
 * or unmuting the internal pusher.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class TerminalLive : CoursePushLive
    {
        private readonly EnumStringParameter _terminalLiveDataSourceType;
        private readonly LiveDataSource _dataSource;
        private PushLive _pusher;
        private PlayLive _play;
        private StringParameter _terminalParameter;

        public TerminalLive()
        {
            _dataSource = new LiveDataSource(OnPreviewImageReceived, OnVideoStatusChanged);
            _pusher = new PushLive();
            _play = new PlayLive();
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _terminalLiveDataSourceType = systemManager.GetParameter<EnumStringParameter>("TerminalLiveDataSourceType");
            _terminalParameter = systemManager.GetParameter<StringParameter>("CaptureCard");
        }

        /// <summary>
        /// True while the data source plays rather than pushes; TeacherLive's mute policies skip
        /// the terminal in this state.
        /// </summary>
        public bool IsTerminalLive => _dataSource.LiveModel is PlayLive;
        public string DeviceId => _dataSource.DeviceId;

        public override void SetPushConfiguration(SmartPushConfiguration pushConfiguration)
        {
            // The configuration is kept here and also handed to the internal pusher, the object
            // that pushes in push mode.
            _pushConfiguration = pushConfiguration;
            _pusher.SetPushConfiguration(pushConfiguration);
        }
        protected override void OnIsLiveChanged()
        {
            try
            {

                // Binding happens only when going live, but the service is notified and listeners
                // are raised in both directions; any exception is logged and not rethrown.
                if (IsLive)
                {
                    BindingDataSource();
                }
                NotifyLiveActive(_dataSource.DeviceId);
                RaiseOnIsLiveChanged();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"TerminalLive OnIsLiveChanged error:{e}");
            }
        }

        private void BindingDataSource()
        {
            var deviceId = _terminalParameter.Value;
            _dataSource.DeviceId = deviceId;
            // In play mode the pusher is muted so it carries no audio. In push mode the pusher is
            // unmuted only when neither Screen nor Camera is live, making the terminal the audio
            // carrier when it runs alone; otherwise its mute state is left as it was.
            if (ParseLiveDataSourceType() == LiveDataSourceType.TerminalLive)
            {
                _pusher.IsMute = true;
                _dataSource.LiveModel = _play;
            }
            else
            {
                var teacherlive = AppManager.Instance.GetManager<ITrainingManager>().TeacherLive;
                if (!teacherlive.Screen.IsLive && !teacherlive.Camera.IsLive)
                {
                    _pusher.IsMute = false;
                }
                _dataSource.LiveModel = _pusher;
            }
        }

        protected override void OnIsLiveChanging()
        {
            try
            {

                // Closing while still live releases the current model before IsLive changes.
                if (IsLive)
                {
                    _dataSource.Close();
                }
                RaiseIsLiveChanging();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"TerminalLive OnIsLiveChanging error:{e}");
            }
        }

        private async void NotifyLiveActive(string deviceId, bool isSwitchTerminal = false)
        {
            try
            {

                var client = AppManager.Instance.GetManager<IvCloudClientManager>();
                var course =AppManager.Instance.GetManager<ITrainingManager>().TeacherLive.CurrentCourse;
                if (course != null)
                    client.Training.ChangeCourseTerminalLiveActive(course.Id, ParseLiveDataSourceType(), deviceId,
                        IsLive,isSwitchTerminal);
            }
            catch (Exception)
            {
                Logger.WriteLineError("NotifyLiveActive");
            }
        }

        private LiveDataSourceType ParseLiveDataSourceType()
        {
            LiveDataSourceType result;
            // If the value cannot be parsed, the error is logged and result keeps the enum's
            // default value, which is what gets returned.
            if (!Enum.TryParse<LiveDataSourceType>(_terminalLiveDataSourceType.Value, out result))
            {
                Logger.WriteLineError($"TryParse LiveDataSourceType {_terminalLiveDataSourceType.Value} error");
            }
            return result;
        }

        public override void ReStart()
        {
            // Close, rebind, then notify in this order so the new device id and source type are
            // read; the notification flags the change as a terminal switch.
            _dataSource.Close();
            BindingDataSource();
            NotifyLiveActive(_dataSource.DeviceId, true);
        }

        public override void AttachAudioDivice()
        {
            try
            {
                // The inner pusher is unmuted only when the current model is a PushLive, then this
                // source's own IsMute is cleared; errors are logged.
                var sender = _dataSource.LiveModel as PushLive;
                if (sender != null)
                {
                    sender.IsMute = false;
                }
                IsMute = false;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"After attachAudioDivice live {LiveUrl} error {e}");
            }
        }
    }
}
