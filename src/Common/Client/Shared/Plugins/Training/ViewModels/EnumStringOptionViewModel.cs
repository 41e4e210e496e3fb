/*
 * Binds an EnumStringParameter to a settings option and offers the parameter's Source as the
 * choices. Unlike the bool option, it keeps its own saved value, taken from the parameter at
 * construction.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// One choice of the parameter's Source.
    /// </summary>
    public class EnumStringOptionViewModel : SettingOptionViewModel
    {
        private readonly EnumStringParameter _parameter;
        private string _savedValue;

        public IList<string> Source
        {
            get { return _parameter.Source; }
        }

        public string Value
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

        public EnumStringOptionViewModel(EnumStringParameter parameter)
            : base(parameter.Name)
        {
            _parameter = parameter;
            _savedValue = parameter.Value;
        }

        /// <summary>
        /// Remembers the current choice as saved. SetToSavedValue later writes it back through
        /// Value, which notifies only if the choice differs.
        /// </summary>
        public override void UpdateSavedValue()
        {
            _savedValue = _parameter.Value;
        }

        public override void SetToSavedValue()
        {
            Value = _savedValue;
        }
    }
}
