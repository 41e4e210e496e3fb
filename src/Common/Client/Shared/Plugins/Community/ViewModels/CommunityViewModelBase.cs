/*
 * Base class for community pages that have a search bar and shared commands for starting a group
 * chat, adding friends and creating a group. Derived classes supply FilterData. It is handed to
 * the search bar as its action and is also called whenever the bar's SearchBarText property
 * changes. DoDispose removes that subscription. Each command opens its page through IUIManager.
 */
using System.ComponentModel;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public abstract class CommunityViewModelBase : ViewModel, ISearchViewModel
    {
        public PrimarySearchBarViewModel SearchViewModel { get; }

        public ICommand GroupChatCommand { get; }
        public ICommand AddFriendCommand { get; }
        public ICommand CreateGroupChatCommand { get; }

        protected IUIManager UIManager { get; }

        protected CommunityViewModelBase()
        {
            IsVisible = false;
            UIManager = AppManager.Instance.GetManager<IUIManager>();
            // Only a delegate to FilterData is created here, so the derived override is not run
            // during construction.
            SearchViewModel = new PrimarySearchBarViewModel(FilterData);
            GroupChatCommand = new ButtonCommand(OnStartGroupChat);
            AddFriendCommand = new RelayCommand(OnAddFriend);
            CreateGroupChatCommand = new RelayCommand(OnCreateChatGroup);
            SearchViewModel.PropertyChanged += OnSearchTextPropertyChanged;
        }

        private void OnSearchTextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The match is on the property-name string, so renaming SearchBarText on the search
            // bar would stop filtering without a compile error.
            if (e.PropertyName == "SearchBarText")
            {
                FilterData();
            }
        }

        /// <summary>
        /// Runs on every SearchBarText change, including when the text is cleared, so
        /// implementations must handle empty text.
        /// </summary>
        protected abstract void FilterData();

        /// <summary>
        /// Errors while showing the page are logged rather than rethrown, because an async void
        /// method has no caller to observe them.
        /// </summary>
        private async void OnCreateChatGroup()
        {
            try
            {
                await UIManager.ShowPageAsync<IAddGroupMemberPageViewModel>(new AddGroupMemberPageViewModel());
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"OnCreateChatGroup ex:{ex}");
            }
        }

        private async void OnStartGroupChat(object obj)
        {
            await UIManager.ShowPageAsync<IGroupListPageViewModel>(new GroupListPageViewModel(), false, true);
        }

        private async void OnAddFriend()
        {
            try
            {
                await UIManager.ShowPageAsync<IAddFriendsPageViewModel>(new AddFriendsPageViewModel());
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"OnAddFriend ex:{ex}");
            }
        }

        /// <summary>
        /// Unsubscribes after base disposal; the null check guards the handler removal.
        /// </summary>
        protected override void DoDispose()
        {
            base.DoDispose();

            if (SearchViewModel != null)
            {
                SearchViewModel.PropertyChanged -= OnSearchTextPropertyChanged;
            }
        }
    }
}
