/*
 * Binds a BoolParameter to a settings option. Value reads and writes the parameter directly. The
 * saved value lives in the parameter itself, so UpdateSavedValue and SetToSavedValue only delegate
 * to it.
 */
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// A switch of the course's audio devices, explained by its ToolTip.
    /// </summary>
    public class DeviceBoolOptionViewModel : SettingOptionViewModel
    {
        private readonly BoolParameter _parameter;

        public string ToolTip { get; set; }

        public bool Value
        {
            get { return _parameter.Value; }
            set
            {
                if (_parameter.Value != value)
                {
                    _parameter.Value = value;
                    OnValueChanged();
                }
            }
        }

        public DeviceBoolOptionViewModel(BoolParameter parameter)
            : base(parameter.Name)
        {
            _parameter = parameter;
        }

        public override void UpdateSavedValue()
        {
            _parameter.ChangeSavedValue();
        }

        /// <summary>
        /// Restores through the Value setter, so OnValueChanged is raised only when the saved value
        /// differs from the current one.
        /// </summary>
        public override void SetToSavedValue()
        {
            Value = _parameter.SavedValue;
        }
    }
}
