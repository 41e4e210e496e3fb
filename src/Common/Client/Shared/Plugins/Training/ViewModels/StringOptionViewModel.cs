/*
 * Wraps one StringParameter for a settings view, passing Value straight to the parameter and
 * copying between its current and saved values.
 */
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public class StringOptionViewModel : SettingOptionViewModel
    {
        private readonly StringParameter _parameter;

        public string Value
        {
            get { return _parameter.Value; }
            set
            {
                // String != compares text, not references, so setting equal text raises no change.
                if (_parameter.Value != value)
                {
                    _parameter.Value = value;
                    OnValueChanged();
                }
            }
        }

        public StringOptionViewModel(StringParameter parameter)
            : base(parameter.Name)
        {
            _parameter = parameter;
        }

        public override void UpdateSavedValue()
        {
            _parameter.ChangeSavedValue();
        }

        public override void SetToSavedValue()
        {
            // Goes through the setter, so restoring calls OnValueChanged only when the text
            // differs.
            Value = _parameter.SavedValue;
        }
    }
}
