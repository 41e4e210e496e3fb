namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A page shown modally over its owner, closed by its SubmitCommand once what it asks for is
    /// done: a subclass checks and does its work in OnExecuteSubmitCommand and calls the base to
    /// close.
    /// </summary>
    public class ModalPageViewModel : BasePageViewModel
    {
        public ButtonCommand SubmitCommand { get; protected set; }

        public ModalPageViewModel()
        {
            SubmitCommand = new ButtonCommand(OnExecuteSubmitCommand, "Submit");
        }

        protected virtual void OnExecuteSubmitCommand(object o)
        {
            OnClosedRequest();
        }
    }
}
