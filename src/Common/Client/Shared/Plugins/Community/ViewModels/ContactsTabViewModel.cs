/*
 * Builds the contacts list by filtering the contacts manager's addresses on the search bar text,
 * wrapping each one and sorting by pinyin name. The list is rebuilt whenever the manager reports a
 * changed address collection or updated contact info. Pending friend requests are read from local
 * data, newest first, and reloaded on demand or after one is accepted. Both lists are replaced
 * wholesale on the main dispatcher, and DoDispose detaches the handlers before the base disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The address book: the contacts, filtered by the search text, and the requests to be
    /// friends that wait for an answer.
    /// </summary>
    public class ContactsTabViewModel : CommunityViewModelBase
    {
        private readonly IContactsManager _contactsManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;

        public ObservableCollection<UserAddressViewModel> Contacts { get; } = new ObservableCollection<UserAddressViewModel>();

        public ObservableCollection<LocalApplyFriendInfo> FriendApplies { get; } = new ObservableCollection<LocalApplyFriendInfo>();

        /// <summary>
        /// Reloads the pending requests; the command parameter is ignored.
        /// </summary>
        public ButtonCommand ShowFriendAppliesCommand { get; }

        /// <summary>
        /// Its parameter is the request to accept.
        /// </summary>
        public ButtonCommand AcceptFriendApplyCommand { get; }

        public ContactsTabViewModel()
        {
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            ShowFriendAppliesCommand = new ButtonCommand(o => LoadFriendApplies(), "NewFriends");
            AcceptFriendApplyCommand = new ButtonCommand(OnAcceptFriendApply, "Accept");
            _contactsManager.AddressCollectionChanged += OnAddressCollectionChanged;
            _contactsManager.ContactInfoUpdated += OnContactInfoUpdated;
            // The first filter runs with no search text yet, so a null SearchViewModel gives a
            // null keyword and the full list is shown.
            FilterData();
            LoadFriendApplies();
        }

        protected override void FilterData()
        {
            // A null or whitespace keyword keeps every contact.
            var keyword = SearchViewModel?.SearchBarText;
            // Matching is a case-insensitive substring test on DisplayName, with a null name taken
            // as empty: the keyword "an" keeps "Dan" and "ANNA", while a contact with a null name
            // is kept only when the keyword is blank. Wrapping comes before sorting because the
            // sort key, DisplayPinYinName, belongs to the view model.
            var contacts = _contactsManager.ContactsAddresses.ToList()
                                           .Where(c => string.IsNullOrWhiteSpace(keyword) || (c.DisplayName ?? string.Empty).ToLower().Contains(keyword.ToLower()))
                                           .Select(c => new UserAddressViewModel(c))
                                           .OrderBy(c => c.DisplayPinYinName)
                                           .ToList();
            // The filtering above runs on the caller's thread; only the collection updates are
            // sent to the dispatcher.
            _platformManager.MainDispatcher.Invoke(() =>
            {
                Contacts.Clear();
                foreach (var contact in contacts)
                {
                    Contacts.Add(contact);
                }
            });
        }

        private void LoadFriendApplies()
        {
            // Lists only requests still in the Unhandle status, with the latest CreateTime first.
            var applies = _localDataManager.GetMany<LocalApplyFriendInfo>(a => a.ApplyStatus == ApplyStatus.Unhandle)
                                           .OrderByDescending(a => a.CreateTime)
                                           .ToList();
            _platformManager.MainDispatcher.Invoke(() =>
            {
                FriendApplies.Clear();
                foreach (var apply in applies)
                {
                    FriendApplies.Add(apply);
                }
            });
        }

        /// <summary>
        /// An async void command handler that ignores any parameter other than a
        /// LocalApplyFriendInfo. On success the list reloads so the accepted request drops out; on
        /// failure a hint is shown and the list stays as it was.
        /// </summary>
        private async void OnAcceptFriendApply(object obj)
        {
            var apply = obj as LocalApplyFriendInfo;
            if (apply == null)
            {
                return;
            }
            if (await _contactsManager.AcceptBeFriendAsync(apply))
            {
                LoadFriendApplies();
            }
            else
            {
                UIManager.ShowHintMessage("OperationFailed");
            }
        }

        /// <summary>
        /// Any change to the address collection, whatever it holds, filters again with the current
        /// keyword.
        /// </summary>
        private void OnAddressCollectionChanged(object sender, CollectionChangedArgs<LocalUserAddress> e)
        {
            FilterData();
        }

        /// <summary>
        /// Updated contact info can change a name, which affects both the filter match and the sort
        /// order, so the whole list is rebuilt.
        /// </summary>
        private void OnContactInfoUpdated(object sender, IEnumerable<IChangedContactInfo> e)
        {
            FilterData();
        }

        protected override void DoDispose()
        {
            _contactsManager.AddressCollectionChanged -= OnAddressCollectionChanged;
            _contactsManager.ContactInfoUpdated -= OnContactInfoUpdated;
            base.DoDispose();
        }
    }
}
