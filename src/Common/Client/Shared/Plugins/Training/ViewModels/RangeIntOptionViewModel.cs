/*
 * Wraps one RangeIntParameter for a settings view: Value reads and writes the parameter directly,
 * ValueText renders it through the format, and the saved-value methods copy between the
 * parameter's current and saved values.
 */
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// A number of the parameter's range; ValueText shows it through the format.
    /// </summary>
    public class RangeIntOptionViewModel : SettingOptionViewModel
    {
        private readonly RangeIntParameter _parameter;
        private readonly string _format;

        public int Value
        {
            get { return _parameter.Value; }
            set
            {
                // An equal value returns early, so writing the same number calls neither
                // notification.
                if (_parameter.Value != value)
                {
                    _parameter.Value = value;
                    OnValueChanged();
                    // ValueText has no field of its own, so its change is announced here; with
                    // format "{0} ms" and Value 5 it now reads "5 ms".
                    OnPropertyChanged(nameof(ValueText));
                }
            }
        }

        public string ValueText
        {
            get { return string.Format(_format, Value); }
        }

        public RangeIntOptionViewModel(RangeIntParameter parameter, string format = "{0}")
            : base(parameter.Name)
        {
            _parameter = parameter;
            _format = format;
        }

        public override void UpdateSavedValue()
        {
            _parameter.ChangeSavedValue();
        }

        public override void SetToSavedValue()
        {
            Value = _parameter.SavedValue;
        }
    }
}
