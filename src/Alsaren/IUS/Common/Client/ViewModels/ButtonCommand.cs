using System;
using System.Windows.Input;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A command for a button: Description names it, IsEnabled and IsVisible are for the view, and
    /// the optional canExecute decides CanExecute.
    /// </summary>
    public class ButtonCommand : Command
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public override event EventHandler CanExecuteChanged;

        public ButtonCommand(Action<object> execute, string description = "", Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            Description = description;
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
