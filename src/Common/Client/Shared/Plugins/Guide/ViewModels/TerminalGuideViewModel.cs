/*
 * Drives the step-by-step terminal setup guide, where a shared guide config owns the current step
 * and this view model copies it into SelectedItem after each move. Changing SelectedItem relabels
 * the Next and Previous commands and shows or hides Previous by step type. Moving forward from the
 * terminal info or QR scan step first asks the guide manager to add a demo terminal, until one add
 * has succeeded. The Ignore flag is written into the IgnoreGuide user setting and saved on each
 * change.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.ViewModels
{
    public class TerminalGuideViewModel : ViewModel
    {
        private readonly TerminalGuideConfig _guideConfig;
        private readonly ITerminalGuideManager _guideManager;
        private readonly IPlatformManager _platformManager;
        private readonly ISystemManager _systemManager;
        private readonly IUS.Common.Setting.Shared.ConfigModel.Parameters.BoolParameter _ingoreGuide;

        /// <summary>
        /// Becomes true only after a demo terminal add succeeds, so later passes through the info
        /// or scan steps skip the call; a failed add leaves it false and the next Next retries.
        /// </summary>
        private bool _demoAdded = false;
        private bool _isBusy;
        private StepItem _selectItem;
        private bool _finished;
        private bool _ignore;
        private bool _isFirstStep;

        #region Properties

        public StepItem SelectedItem
        {
            get => _selectItem;
            set
            {
                if (_selectItem != value)
                {
                    _selectItem = value;
                    OnStepChanged();
                    OnPropertyChanged(() => SelectedItem);
                }
            }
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

        public bool Ignore
        {
            get => _ignore;
            set
            {
                if (_ignore != value)
                {
                    _ignore = value;
                    OnPropertyChanged(() => Ignore);
                    // Persists at once, so each change of the flag saves user settings; this
                    // includes the constructor's initial assignment when the stored value is true.
                    _ingoreGuide.Value = _ignore;
                    _systemManager.SaveUserSetting();
                }
            }
        }

        /// <summary>
        /// Called before SelectedItem's change notification, so bindings see button labels that
        /// already match the new step. Only the start step shows Previous, labelled SkipGuide;
        /// every later step hides it, and the finish step relabels Next to Finish. Unknown step
        /// types leave both commands untouched.
        /// </summary>
        private void OnStepChanged()
        {
            switch (SelectedItem.StepType)
            {
                case StepType.StartGuide:
                    IsFirstStep = true;
                    NextCommand.Description = "Next";
                    PreviousCommand.Description = "SkipGuide";
                    PreviousCommand.IsVisible = true;
                    break;
                case StepType.InpuTerminalInfoGuide:
                case StepType.ScanQrGuide:
                case StepType.AddTerminalGuide:
                    IsFirstStep = false;
                    NextCommand.Description = "Next";
                    PreviousCommand.Description = "Previous";
                    PreviousCommand.IsVisible = false;
                    break;
                case StepType.FinishGuide:
                    IsFirstStep = false;
                    NextCommand.Description = "Finish";
                    PreviousCommand.Description = "Previous";
                    PreviousCommand.IsVisible = false;
                    break;
                default:
                    break;
            }
        }
        public bool IsFirstStep
        {
            get => _isFirstStep;
            set
            {
                if (_isFirstStep != value)
                {
                    _isFirstStep = value;
                    OnPropertyChanged(() => IsFirstStep);
                }
            }
        }

        public bool Finished
        {
            get => _finished;
            set
            {
                if (_finished != value)
                {
                    _finished = value;
                    OnPropertyChanged(() => Finished);
                }
            }
        }

        public bool IsShowGuide { get; set; }

        public ButtonCommand NextCommand { get; }
        public ButtonCommand PreviousCommand { get; }


        #endregion
        public TerminalGuideViewModel(TerminalGuideConfig guideConfig)
        {
            _guideManager = AppManager.Instance.GetManager<ITerminalGuideManager>();
            _guideConfig = guideConfig;
            _guideConfig.OnFinished += OnGuideFinished;
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _ingoreGuide = _systemManager.GetParameter<IUS.Common.Setting.Shared.ConfigModel.Parameters.BoolParameter>("IgnoreGuide");
            // A missing IgnoreGuide parameter counts as not ignored.
            Ignore = _ingoreGuide != null && _ingoreGuide.Value;
            NextCommand = new ButtonCommand(OnNextStep, "Next");
            PreviousCommand = new ButtonCommand(OnPreviousStep, "Skip");

            // Must come after both commands exist, because assigning through the property runs
            // OnStepChanged, which writes to them.
            SelectedItem = _guideConfig.CurrentStep;
            Finished = true;
        }

        /// <summary>
        /// When the config reports it is finished, the selection is resynced to whatever step the
        /// config now holds.
        /// </summary>
        private void OnGuideFinished(object sender, EventArgs e)
        {
            Finished = true;
            SelectedItem = _guideConfig.CurrentStep;
        }

        private async void OnNextStep(object obj)
        {
            // Only these two steps trigger the demo terminal add, and only until one add has
            // succeeded.
            if (SelectedItem.StepType == StepType.InpuTerminalInfoGuide ||
                SelectedItem.StepType == StepType.ScanQrGuide)
            {
                if (!_demoAdded)
                {
                    try
                    {
                        // IsBusy stays set for the whole await and is cleared in finally whatever
                        // the outcome.
                        IsBusy = true;
                        await _guideManager.AddDemoTerminal();
                        _demoAdded = true;
                    }
                    catch (Exception)
                    {
                        // Exceptions from the add are swallowed; the guide still advances below.
                        _demoAdded = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
            // Advances even when the demo add failed; the config chooses the next step and the
            // selection is copied from it.
            _guideConfig.GotoNextStep();
            SelectedItem = _guideConfig.CurrentStep;
        }

        private void OnPreviousStep(object obj)
        {
            // Previous is visible only on the start step, where it reads SkipGuide, so this
            // handler is how the skip is reached; the config decides what moving back from there
            // means.
            _guideConfig.GotoPreviousStep();
            SelectedItem = _guideConfig.CurrentStep;
        }
    }
}
