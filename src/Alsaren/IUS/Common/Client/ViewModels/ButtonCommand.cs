using System;
using System.Windows.Input;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A command for a button: Description names it, IsEnabled and IsVisible are for the view, and
    /// the optional canExecute decides CanExecute.
    /// </summary>
    public class ButtonCommand : ViewModel, ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        private bool _isEnabled = true;

        public event EventHandler CanExecuteChanged;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public ButtonCommand(Action<object> execute, string description = "", Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            Description = description;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
