/*
 * Groups device setting options into pages for audio, camera and the capture terminal. The
 * abstract base keeps a list of option view models and copies its AutoSave flag to each. It
 * persists them through the system manager on SaveSetting, reverts them on Refresh and disposes
 * them along with itself. Each concrete page fills the list from named parameters read from the
 * system manager. The camera and terminal pages add Previous, Next, Close, Finish and StartPreview
 * methods that turn their option's preview off or on.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public abstract class DeviceSettingViewModel : ViewModel
    {
        private bool _autoSave;
        private bool _isBusy;
        protected ISystemManager SystemManager { get; private set; }

        public List<ISettingOptionViewModel> Options { get; private set; }

        protected DeviceSettingViewModel()
        {
            SystemManager = AppManager.Instance.GetManager<ISystemManager>();
            Options = new List<ISettingOptionViewModel>();
            // Runs while Options is still empty, so no option receives this value; subclasses add
            // their options only after this constructor returns.
            AutoSave = true;
        }

        public bool AutoSave
        {
            get { return _autoSave; }
            set
            {
                // Setting an unchanged value does nothing. A real change is copied onto every
                // option already in the list but raises no property notification of its own.
                if (_autoSave != value)
                {
                    _autoSave = value;
                    Options.ForEach(o => o.AutoSave = value);
                }
            }
        }

        public void SaveSetting()
        {
            // The shared user settings are written first. Then each option records its current
            // value as the saved one, so a later Refresh returns to this point.
            SystemManager.SaveUserCommonSetting();
            Options.ForEach(o => o.UpdateSavedValue());
        }
        public void Refresh()
        {
            // Reverts each option to the value it recorded at the last SaveSetting.
            Options.ForEach(o => o.SetToSavedValue());
        }
        protected override void DoDispose()
        {
            base.DoDispose();
            // Disposing the page disposes each option too, so an option added here must not be
            // shared with another page.
            Options.ForEach(opt => opt.Dispose());
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }
    }

    /// <summary>
    /// Options appear in the list in the order they are added in Initialize. The mic and speaker
    /// options are also kept in fields.
    /// </summary>
    public class AudioSettingViewModel : DeviceSettingViewModel
    {
        private MicOptionViewModel _micOptionViewModel;
        private SpeakerOptionViewModel _speakerOptionViewModel;

        public AudioSettingViewModel()
        {
            Description = "AudioSetup";
            Initialize();
        }
        private void Initialize()
        {
            // Each option is bound to the system parameter of the given key, so these keys must
            // match names the system manager holds.
            _micOptionViewModel = new MicOptionViewModel(SystemManager.GetParameter<EnumStringParameter>("MIC"));
            _speakerOptionViewModel = new SpeakerOptionViewModel(SystemManager.GetParameter<EnumStringParameter>("Speaker"));
            Options.Add(_micOptionViewModel);                                                                                                              //.麦克风列表
            Options.Add(new RangeIntOptionViewModel(SystemManager.GetParameter<RangeIntParameter>("MICVolume"), "{0}"));                                   //.麦克风音量
            Options.Add(new MICAutSetAensitivityOptionViewModel(SystemManager.GetParameter<BoolParameter>("MICAutSetAensitivity")));                       //.麦克风自动灵敏度
            Options.Add(new DeviceBoolOptionViewModel(SystemManager.GetParameter<BoolParameter>("PlayMICViaSpeaker")) { ToolTip = "PlayMICViaSpeakerToolTip" });    //.采集话筒
            Options.Add(new DeviceBoolOptionViewModel(SystemManager.GetParameter<BoolParameter>("CollectPCSpeaker")) { ToolTip = "CollectPCSpeakerToolTip" });      //.PC声音
            Options.Add(_speakerOptionViewModel);                                                                                                          //.扬声器列表
            Options.Add(new RangeIntOptionViewModel(SystemManager.GetParameter<RangeIntParameter>("SpeakerVolume"), "{0}"));                                //.扬声器音量
        }

    }

    public class CameraSettingViewModel : DeviceSettingViewModel
    {
        private CameraOptionViewModel _cameraOptionViewModel;
        public CameraSettingViewModel()
        {
            Description = "CameraSetup";
            Initialize();
        }


        private void Initialize()
        {
            var cameraListParameter = SystemManager.GetParameter<StringParameter>("Camera");
            // The camera option previews through the training manager's TeacherLive camera
            // previewer, so any other user of TeacherLive shares that previewer.
            var teacherLive = AppManager.Instance.GetManager<ITrainingManager>().TeacherLive;
            _cameraOptionViewModel = new CameraOptionViewModel(cameraListParameter, teacherLive.CameraPreviewer) { Description = "ChangeCameraDescription" };
            Options.Add(_cameraOptionViewModel);
        }

        /// <summary>
        /// Leaving this step in either direction, or closing it, stops the preview; only
        /// StartPreview turns it back on.
        /// </summary>
        public void Previous()
        {
            _cameraOptionViewModel.DisablePreview();
        }
        public void Next()
        {
            _cameraOptionViewModel.DisablePreview();
        }
        public void StartPreview()
        {
            _cameraOptionViewModel.EnablePreview();
        }

        public void Close()
        {
            _cameraOptionViewModel.DisablePreview();
        }
    }

    public class TerminalSettingViewModel : DeviceSettingViewModel
    {
        private readonly TerminalOptionViewModel _terminalOptionViewModel;
        public TerminalSettingViewModel()
        {
            Description = "UltrasoundMachineSetup";
            // The readonly option is built in the constructor from the CaptureCard parameter and
            // TeacherLive's terminal previewer.
            var deviceParameter = SystemManager.GetParameter<StringParameter>("CaptureCard");
            var teacherLive = AppManager.Instance.GetManager<ITrainingManager>().TeacherLive;
            _terminalOptionViewModel = new TerminalOptionViewModel(deviceParameter, teacherLive.TerminalLivePreviewer);
            Options.Add(_terminalOptionViewModel);
        }

        public void Previous()
        {
            _terminalOptionViewModel.DisablePreview();
        }
        /// <summary>
        /// Unlike Previous and Close, Finish does not disable the preview here; it hands completion
        /// to the option's Finished method.
        /// </summary>
        public void Finish()
        {
            _terminalOptionViewModel.Finished();
        }
        public void StartPreview()
        {
            _terminalOptionViewModel.EnablePreview();
        }

        public void Close()
        {
            _terminalOptionViewModel.DisablePreview();
        }
    }
}
