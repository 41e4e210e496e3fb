/*
 * Drives a reminder prompt: OK runs the caller's action, while Cancel only hides the prompt by
 * clearing IsVisible.
 */
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class RemindMessageViewModel : ViewModel
    {
        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public RemindMessageViewModel(System.Action okAction)
        {
            // OK does not hide the prompt itself.
            OkCommand = new RelayCommand(okAction);
            CancelCommand = new RelayCommand(() => { IsVisible = false; });
        }
    }
}
