/*
 * Keeps a searchable list of groups and contacts the user can pick as share targets, plus the set
 * already picked. Text typed in the search bar rebuilds the visible list, and each entry's
 * "Checked" change feeds back into the picked set. On a non-PC login the picked set is capped at
 * five. The show command opens the share panel, or closes the page if nothing is picked. Derived
 * pages override the send step.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Community.Interfaces;
    using Community.ViewModels;
    using Managers;
    using Managers.Interfaces;
    using Managers.Interfaces.Data;
    using Alsaren.IUS.Common.Client.ViewModels;
    using miviVel.Common.Client.Shared.Common.Interfaces;
    using miviVel.Common.Client.Shared.Common.ViewModels;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Protocol.Infrastructures;

    public class ShareBasePageViewModel : BasePageViewModel, IUserSelectViewModel, ISearchViewModel
    {
        /// <summary>
        /// Backs IsShareVisible, which the show command sets to true and the cancel command sets to
        /// false.
        /// </summary>
        private bool _isShareVisible;
        private string _leaveMessage;
        private bool _isSelectAll;
        private readonly IContactsManager _contactsManager;
        private readonly IGroupManager _groupManager;
        private readonly IPlatformManager _platformManager;

        /// <summary>
        /// The visible list. It is cleared and rebuilt on every search, with groups first and then
        /// contacts.
        /// </summary>
        public ObservableCollection<IAddressViewModel> Addresses { get; private set; }

        /// <summary>
        /// The picked entries, keyed by Id. This collection is not cleared by a search, so a
        /// selection survives filtering.
        /// </summary>
        public ObservableCollection<IAddressViewModel> CheckedAddresses { get; private set; }

        public string HeaderDescription { get; protected set; }

        public ICommand ConfirmCommand { get; }

        public PrimarySearchBarViewModel SearchViewModel { get; }

        public ICommand SendShareCommand { get; }

        public ICommand CancelShareCommand { get; }

        public ICommand ShowShareCommand { get; }

        public bool IsShareVisible 
        {
            get => _isShareVisible;
            set
            {
                _isShareVisible = value;
                this.OnPropertyChanged(() => this.IsShareVisible);
            } 
        }

        public string LeaveMessage 
        {
            get => _leaveMessage;
            set
            {
                _leaveMessage = value;
                this.OnPropertyChanged(() => this.LeaveMessage);
            } 
        }

        public bool IsSelectAll 
        {
            get => _isSelectAll;
            set
            {
                // The field is assigned before IsSelectAllChange runs, and the change notice is
                // raised only after every visible entry has been updated.
                _isSelectAll = value;
                this.IsSelectAllChange(_isSelectAll);
                this.OnPropertyChanged(() => this.IsSelectAll);
            }
        }

        /// <summary>
        /// With 3 picked entries, the translated format is filled with the count 3. The text is
        /// re-announced each time a "Checked" change is handled.
        /// </summary>
        public string SelectedAddressDescription => string.Format(TranslateHelper.Translate("SelectedAddressDescriptionFormat"), this.CheckedAddresses.Count);

        public bool IsDeleteStatus { get; set; }

        public bool IsAddGroupMember { get; set; }

        protected ShareBasePageViewModel()
        {
            // The managers and the search bar must exist before InitializeFilterData at the end of
            // the constructor runs, because building the list reads the groups, the contacts and
            // the search text.
            this._platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            this.HeaderDescription = TranslateHelper.Translate("ForwardTo");
            this.Addresses = new ObservableCollection<IAddressViewModel>();
            this.CheckedAddresses = new ObservableCollection<IAddressViewModel>();
            this.SendShareCommand = new ButtonCommand(this.OnExecuteSend, TranslateHelper.Translate("Send"), null);
            this.CancelShareCommand = new ButtonCommand(this.OnExecuteCancel, TranslateHelper.Translate("Cancel"), null);
            this.ShowShareCommand = new ButtonCommand(this.OnExecuteShow, "", null);
            // Confirm and Send share one command instance, so both run OnExecuteSend and any
            // override of it.
            this.ConfirmCommand = this.SendShareCommand;

            this.SearchViewModel = new PrimarySearchBarViewModel(this.InitializeFilterData);
            this.SearchViewModel.PropertyChanged += this.OnSearchTextPropertyChanged;
            this._contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            this._contactsManager.ContactInfoUpdated += this.OnContactInfoUpdated;
            this._groupManager = AppManager.Instance.GetManager<IGroupManager>();
            this._groupManager.GroupMembersChanged += this.OnGroupMembersChanged;

            this.InitializeFilterData();
        }

        private void OnSearchTextPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the search text rebuilds the list. Other properties of the search
            // bar are ignored.
            if (e.PropertyName == "SearchBarText")
            {
                this.InitializeFilterData();
            }
        }

        private void InitializeFilterData()
        {
            // Clearing drops only the visible entries. Picked entries are re-added below by Id
            // when they still match the filter.
            this.Addresses.Clear();
            this.CreateGroups();
            this.CreateContacts();
        }

        private void IsSelectAllChange(bool value)
        {
            // Only entries in the current filtered list are set. Picked entries that are hidden by
            // the search keep their state.
            foreach (var item in this.Addresses)
            {
                if (item is GroupAddressViewModel groupAddress)
                {
                    groupAddress.Checked = value;
                }
                else if (item is UserAddressViewModel userAddress)
                {
                    userAddress.Checked = value;
                }
            }
        }

        private void CreateGroups()
        {
            // An empty search shows all groups. Otherwise the match is a case-insensitive
            // substring match, so "ab" matches "Lab Team".
            var groups = string.IsNullOrEmpty(this.SearchViewModel.SearchBarText) ? this._groupManager.Groups :
                this._groupManager.Groups.Where(g => g.DisplayName.ToUpperInvariant().Contains(this.SearchViewModel.SearchBarText.ToUpperInvariant()));

            foreach (var group in groups)
            {
                // An entry that is already picked is reused instead of rebuilt, which keeps its
                // checked state and its existing subscription.
                var viewmodel = this.CheckedAddresses.FirstOrDefault(x => x.Id == group.Id);

                if (viewmodel is null)
                {
                    var groupViewModel = new GroupAddressViewModel(group, this.IsLargerThanMaxSelectedCount);
                    // The subscription routes the entry's "Checked" changes into CheckedAddresses.
                    groupViewModel.PropertyChanged += this.OnPropertyChanged;
                    this.Addresses.Add(groupViewModel);
                }
                else
                {
                    this.Addresses.Add(viewmodel);
                }
            }
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Checked")
            {
                if (sender is GroupAddressViewModel groupViewModel)
                {
                    if (groupViewModel.Checked)
                    {
                        // The Id check keeps the picked set free of duplicates when the same entry
                        // is checked again.
                        if (!this.CheckedAddresses.Any(v => v.Id == groupViewModel.Id))
                        {
                            this.CheckedAddresses.Add(groupViewModel);
                        }
                    }
                    else
                    {
                        // Removal looks the entry up by Id, not by reference, so it still works if
                        // the picked instance differs from the sender.
                        var item = this.CheckedAddresses.FirstOrDefault(v => v.Id == groupViewModel.Id);
                        if (item != null)
                        {
                            this.CheckedAddresses.Remove(item);
                        }
                    }
                }

                if (sender is UserAddressViewModel userViewModel)
                {
                    if (userViewModel.Checked)
                    {
                        if (!this.CheckedAddresses.Any(v => v.Id == userViewModel.Id))
                        {
                            this.CheckedAddresses.Add(userViewModel);
                        }
                    }
                    else
                    {
                        var item = this.CheckedAddresses.FirstOrDefault(v => v.Id == userViewModel.Id);
                        if (item != null)
                        {
                            this.CheckedAddresses.Remove(item);
                        }
                    }
                }

                this.OnPropertyChanged(() => this.SelectedAddressDescription);
            }
        }

        /// <summary>
        /// Passed to every new address view model. It returns true on a PC login whatever the
        /// count. On other logins it returns false and shows a hint once 5 entries are picked, so
        /// with 4 picked it returns true and with 5 it returns false.
        /// </summary>
        private bool IsLargerThanMaxSelectedCount()
        {
            if (this._platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                return true;
            }

            if (this.CheckedAddresses.Count >= 5)
            {
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                uiManager.ShowHintMessage(TranslateHelper.Translate("LimitSharedCount"));
                return false;
            }

            return true;
        }

        private void CreateContacts()
        {
            // Contacts use the same empty-or-substring filter as groups and are appended after
            // them.
            var contactsAddrs = string.IsNullOrEmpty(this.SearchViewModel.SearchBarText) ? this._contactsManager.ContactsAddresses :
                this._contactsManager.ContactsAddresses.Where(u => u.DisplayName.ToUpperInvariant().Contains(this.SearchViewModel.SearchBarText.ToUpperInvariant()));

            foreach (var contact in contactsAddrs)
            {
                var viewmodel = this.CheckedAddresses.FirstOrDefault(x => x.Id == contact.Id);

                if (viewmodel is null)
                {
                    var contactViewModel = new UserAddressViewModel(contact, this.IsLargerThanMaxSelectedCount);
                    contactViewModel.PropertyChanged += this.OnPropertyChanged;
                    this.Addresses.Add(contactViewModel);
                }
                else
                {
                    this.Addresses.Add(viewmodel);
                }
            }
        }

        /// <summary>
        /// The base send only marks the page busy. Derived pages replace this with the real send.
        /// </summary>
        protected virtual void OnExecuteSend(object o) => this.IsBusy = true;

        private void OnExecuteCancel(object o) => this.IsShareVisible = false;

        private void OnExecuteShow(object o) 
        {
            // With nothing picked, the page closes instead of showing the share panel.
            if (this.CheckedAddresses.Count <= 0)
            {
                this.OnClosedRequest();
            }
            else
            {
                this.IsShareVisible = true;
            }
        } 

        private void OnGroupMembersChanged(object sender, GroupChangedMembersArgs e)
        {
        }

        private void OnContactInfoUpdated(object sender, IEnumerable<IChangedContactInfo> e)
        {
        }

        /// <summary>
        /// Unsubscribes from the manager and search events so the long-lived managers stop calling
        /// into this instance, then releases both collections.
        /// </summary>
        protected override void DoDispose()
        {
            base.DoDispose();

            this._contactsManager.ContactInfoUpdated -= this.OnContactInfoUpdated;
            this._groupManager.GroupMembersChanged -= this.OnGroupMembersChanged;

            if (this.SearchViewModel != null)
            {
                this.SearchViewModel.PropertyChanged -= OnSearchTextPropertyChanged;
            }

            this.CheckedAddresses = null;
            this.Addresses = null;
        }
    }
}
