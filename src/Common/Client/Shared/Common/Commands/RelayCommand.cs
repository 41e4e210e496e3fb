/*
 * Adapts delegates to ICommand so a view can bind to them. Execute calls the stored action with
 * the parameter, and CanExecute asks the optional predicate.
 */
using System;
using System.Windows.Input;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Commands
{
    /// <summary>
    /// A command that hands Execute on to a delegate; the optional canExecute decides CanExecute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A parameterless action is wrapped so that the command parameter is accepted and ignored,
        /// and no canExecute is set.
        /// </summary>
        public RelayCommand(Action execute)
            : this(o => execute())
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate the command can always run.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
