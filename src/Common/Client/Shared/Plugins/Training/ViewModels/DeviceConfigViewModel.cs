/*
 * Steps through three device settings in a fixed order: audio, then camera, then terminal.
 * CurrentSetting names the step on show. Next and Previous move one step at a time, start the
 * preview of the step entered and call Next or Previous on the camera or terminal setting being
 * left. Next's label reads Finish on the terminal step. Refresh resets all three settings and
 * returns to audio, and disposal disposes all three.
 */
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// The device steps a teacher goes through before the course starts: audio, camera, then the
    /// ultrasound machine. Each step turns the previews off and on; the last one finishes the
    /// configuration, on which the teacher's live starts the course.
    /// </summary>
    public class DeviceConfigViewModel : ViewModel
    {
        private DeviceSettingViewModel _currentSetting;

        public AudioSettingViewModel AudioSettingViewModel { get; }

        public CameraSettingViewModel CameraSettingViewModel { get; }

        public TerminalSettingViewModel TerminalSettingViewModel { get; }

        public DeviceSettingViewModel CurrentSetting
        {
            get { return _currentSetting; }
            private set
            {
                if (_currentSetting != value)
                {
                    _currentSetting = value;
                    OnPropertyChanged();
                }
            }
        }

        public ButtonCommand NextConfigCommand { get; }

        public ButtonCommand PreviousConfigCommand { get; }

        public DeviceConfigViewModel()
        {
            AudioSettingViewModel = new AudioSettingViewModel();
            CameraSettingViewModel = new CameraSettingViewModel();
            TerminalSettingViewModel = new TerminalSettingViewModel();
            NextConfigCommand = new ButtonCommand(OnNext, "Next");
            PreviousConfigCommand = new ButtonCommand(OnPrevious, "Previous");
            // Sets the field rather than the property, so construction raises no change
            // notification.
            _currentSetting = AudioSettingViewModel;
        }

        /// <summary>
        /// From audio, Next moves to camera and starts its preview. From camera, it first calls the
        /// camera's Next, then moves to terminal. On the terminal step it calls Finish, and
        /// CurrentSetting stays on terminal.
        /// </summary>
        private void OnNext(object obj)
        {
            if (CurrentSetting == AudioSettingViewModel)
            {
                CurrentSetting = CameraSettingViewModel;
                CameraSettingViewModel.StartPreview();
            }
            else if (CurrentSetting == CameraSettingViewModel)
            {
                CameraSettingViewModel.Next();
                CurrentSetting = TerminalSettingViewModel;
                TerminalSettingViewModel.StartPreview();
                NextConfigCommand.Description = "Finish";
            }
            else
            {
                TerminalSettingViewModel.Finish();
            }
        }

        /// <summary>
        /// On the audio step there is no earlier step, so Previous does nothing.
        /// </summary>
        private void OnPrevious(object obj)
        {
            if (CurrentSetting == CameraSettingViewModel)
            {
                CameraSettingViewModel.Previous();
                CurrentSetting = AudioSettingViewModel;
            }
            else if (CurrentSetting == TerminalSettingViewModel)
            {
                TerminalSettingViewModel.Previous();
                CurrentSetting = CameraSettingViewModel;
                // Returning to camera restarts its preview; going back to audio starts no preview.
                CameraSettingViewModel.StartPreview();
                NextConfigCommand.Description = "Next";
            }
        }

        /// <summary>
        /// Drops unsaved changes and goes back to the first step.
        /// </summary>
        public void Refresh()
        {
            AudioSettingViewModel.Refresh();
            CameraSettingViewModel.Refresh();
            TerminalSettingViewModel.Refresh();
            CurrentSetting = AudioSettingViewModel;
        }

        /// <summary>
        /// Disposes the three settings this object created before running the base disposal.
        /// </summary>
        protected override void DoDispose()
        {
            AudioSettingViewModel.Dispose();
            CameraSettingViewModel.Dispose();
            TerminalSettingViewModel.Dispose();
            base.DoDispose();
        }
    }
}
