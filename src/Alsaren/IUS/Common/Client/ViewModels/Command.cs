using System;
using System.Windows.Input;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A command a view binds to.
    /// </summary>
    public abstract class Command : ViewModel, ICommand
    {
        public abstract event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }
}
