/*
 * A training live container whose streams are all RecordLive, so screen, camera and terminal are
 * each recorded. The constructor gives each stream a filename prefix and a translated description.
 * Each URL change first enables each stream from the course channel's IsActive and copies the
 * terminal settings, then runs the base update.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class RecorderLive : TrainingLiveBase<RecordLive>
    {
        public RecorderLive(ITraining training) : base(training)
        {
            // Screen and Camera are used on the next lines, so the base constructor must already
            // have created them.
            Terminal = new RecordLive();
            Screen.FilenamePrefix = "Recorder_Screen";
            Camera.FilenamePrefix = "Recorder_Camera";
            Terminal.FilenamePrefix = "Recorder_US";

            Screen.Discription = TranslateHelper.Translate("NotOpenScreen");
            Camera.Discription = TranslateHelper.Translate("NotOpenCamera");
            Terminal.Discription = TranslateHelper.Translate("NotOpenTerminal");
        }

        protected override void ChangeUrls()
        {
            if (CurrentCourse != null)
            {
                Screen.IsEnabled = CurrentCourse.ScreenChannel.IsActive;
                Camera.IsEnabled = CurrentCourse.CameraChannel.IsActive;
                Terminal.IsEnabled = CurrentCourse.TerminalChannel.IsActive;
                Terminal.TerminalId = CurrentCourse.TerminalId;
                Terminal.LiveDataSourceType = CurrentCourse.LiveDataSourceType;
            }

            // The flags and terminal settings are set before the base applies URLs. With no
            // course, only the base runs.
            base.ChangeUrls();
        }
    }
}
