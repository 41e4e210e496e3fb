using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// An item of the account page that opens a detail page; Key tells which one.
    /// </summary>
    public abstract class ItemDetailBaseViewModel : ViewModel
    {
        public string Key { get; }

        public ButtonCommand NavigateCommand { get; }

        protected ItemDetailBaseViewModel(string key)
        {
            Key = key;
            NavigateCommand = new ButtonCommand(OnNavigateCommandExecute);
        }

        protected abstract void OnNavigateCommandExecute(object sender);
    }
}
