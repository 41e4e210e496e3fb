/*
 * The search command clears the old results, then asks IContactsManager for matching user
 * addresses using the trimmed keyword. Each result is wrapped in a FindUserAddressViewModel;
 * IsBusy covers only the server call and the filling.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// Finds users by name on the server; a found user opens its profile, where the request to be
    /// friends is sent. An empty keyword searches nothing.
    /// </summary>
    public class AddFriendsPageViewModel : BasePageViewModel, IAddFriendsPageViewModel
    {
        public string Keyword { get; set; }

        public ObservableCollection<FindUserAddressViewModel> Users { get; } = new ObservableCollection<FindUserAddressViewModel>();

        public ButtonCommand SearchCommand { get; }

        public AddFriendsPageViewModel()
        {
            SearchCommand = new ButtonCommand(OnSearch, "Search");
        }

        private async void OnSearch(object obj)
        {
            // Cleared before the empty check, so a blank keyword also wipes earlier results.
            Users.Clear();
            if (string.IsNullOrWhiteSpace(Keyword))
            {
                return;
            }
            IsBusy = true;
            var users = await AppManager.Instance.GetManager<IContactsManager>().SearchUserAddressAsync(Keyword.Trim());
            foreach (var user in users.ToList())
            {
                Users.Add(new FindUserAddressViewModel(user));
            }
            IsBusy = false;
            // A blank keyword has already returned, so this hint appears only after a real search
            // that found nobody.
            if (Users.Count == 0)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("AccountNotExist");
            }
        }
    }
}
