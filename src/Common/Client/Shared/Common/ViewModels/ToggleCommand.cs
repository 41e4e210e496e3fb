/*
 * A button command with a checked state: setting IsChecked to a new value raises IsCheckedChanged
 * first and then the property notification, while construction passes everything straight to
 * ButtonCommand.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class ToggleCommand : ButtonCommand
    {
        #region Events

        public event EventHandler IsCheckedChanged;

        #endregion

        #region Properties

        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Equal values change nothing and raise neither event.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnIsCheckedChanged();
                    OnPropertyChanged(() => IsChecked);
                }
            }
        }

        #endregion

        #region Public Methods

        public ToggleCommand(Action<object> executeMethod, string description = null, Func<object, bool> canExecuteMethod = null) : base(executeMethod, description, canExecuteMethod)
        {
        }

        #endregion

        #region Private Methods

        private void OnIsCheckedChanged()
        {
           // The null-conditional skips the call when no handler is attached.
           IsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
