/*
 * Page that lists phone contacts who have accounts on the server, searchable by display name.
 * LoadData reads the device contacts, asks the server which of them are users and drops the
 * logged-in account. It then fetches which users already have apply forms from this account and
 * builds one ContactCellViewModel per user into _contactList. _contactList is the master list;
 * Contacts is the displayed collection, which is replaced rather than mutated on every load or
 * search and announced through a property change. Each cell's AddContact event drives the page's
 * IsBusy flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

// ReSharper disable LoopCanBeConvertedToQuery
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    internal class ContactsListPageViewModel : BasePageViewModel, IContactsListPageViewModel
    {
        private readonly IPlatformManager _platformManager;
        private readonly IContactsManager _contactsManager;

        /// <summary>
        /// Master list of every loaded cell, never filtered; searches copy from it into Contacts.
        /// </summary>
        private readonly IList<ContactCellViewModel> _contactList;

        public ObservableCollection<ContactCellViewModel> Contacts { get; private set; }

        public PrimarySearchBarViewModel SearchViewModel { get; }

        public ContactsListPageViewModel()
        {
            _contactList = new List<ContactCellViewModel>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();

            Contacts = new ObservableCollection<ContactCellViewModel>();
            SearchViewModel = new PrimarySearchBarViewModel(OnSearch);
            SearchViewModel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// On Android and iOS this blocks on the read-contacts permission request with
        /// GetAwaiter().GetResult(); every other OS returns true without asking.
        /// </summary>
        public bool GetHavePermissions()
        {
            if (_platformManager.OSType == OSType.Android || _platformManager.OSType == OSType.IOS)
            {
                return _platformManager.PermissionsHelper.RequestPermissionsReadContacts().GetAwaiter().GetResult();
            }

            return true;
        }

        /// <summary>
        /// _contactList is appended to and not cleared here, so each call adds another set of
        /// cells.
        /// </summary>
        public async void LoadData()
        {
            var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();

            var phoneContacts = await _platformManager.ContactsHelper.GetContacts();
            // Materialized once, because the list is enumerated again in Any and in the
            // per-contact lookup below.
            var phoneContactsList = phoneContacts as IList<ContactInfo> ?? phoneContacts.ToList();
            // With no phone contacts nothing is requested and Contacts keeps its current contents.
            if (phoneContactsList.Any())
            {
                IsBusy = true;
                var contactsInServer = await _contactsManager.GetUsersByPhonesAsync(phoneContactsList);
                IsBusy = false;
                // Removes the logged-in account, for example when the user's own number is in the
                // phone book.
                contactsInServer = contactsInServer.Where(s => s.UserAddress.Id != localDataManager.AccountId);
                var serverContactInfoList = contactsInServer as IList<ContactInfo> ?? contactsInServer.ToList();
                // The result is compared against user ids below, so an id in applyList means a
                // request from this account is already pending.
                var serverApplyList = await _contactsManager.GetApplyForms(localDataManager.AccountId, serverContactInfoList.Select(c => c.UserAddress.Id).ToList());
                var applyList = serverApplyList as IList<string> ?? serverApplyList.ToList();
                foreach (var contact in serverContactInfoList)
                {
                    // The server entry is matched back to the phone entry by ContactId to restore
                    // the local name, which the cell shows in its Summary.
                    var contactInfo = phoneContactsList.FirstOrDefault(c => c.ContactId == contact.ContactId);
                    if (contactInfo != null)
                    {
                        contact.ContactName = contactInfo.ContactName;
                    }

                    var haveSendApply = false;

                    // A missing match, or a null or empty entry, counts as no pending request.
                    if (!string.IsNullOrEmpty(applyList.FirstOrDefault(c => c == contact.UserAddress.Id)))
                    {
                        haveSendApply = true;
                    }

                    var contactCellViewModel = new ContactCellViewModel(contact, haveSendApply);
                    // The page's IsBusy follows the cell's request; DoDispose unhooks this
                    // handler.
                    contactCellViewModel.AddContact += OnAddContact;
                    _contactList.Add(contactCellViewModel);

                }

                // A new collection is assigned, so bindings only update through the property
                // change that follows.
                Contacts = new ObservableCollection<ContactCellViewModel>(_contactList);
                OnPropertyChanged(() => Contacts);
            }
        }

        private void OnAddContact(object sender, bool status)
        {
            IsBusy = status;
        }

        /// <summary>
        /// Matches by case-insensitive substring on DisplayName; for example the keyword "an" keeps
        /// "Anna" and "Dan". An empty keyword restores the full list.
        /// </summary>
        private void OnSearch()
        {
            var keyword = SearchViewModel.SearchBarText;
            var matchList = new List<ContactCellViewModel>();

            if (!string.IsNullOrEmpty(keyword))
            {
                if (_contactList != null)
                {
                    matchList = _contactList.Where(c => c.DisplayName.ToLower().Contains(keyword.ToLower())).ToList();
                }
            }
            else
            {
                if (_contactList != null)
                {
                    matchList = _contactList.ToList();
                }
            }

            Contacts = new ObservableCollection<ContactCellViewModel>(matchList);
            OnPropertyChanged(() => Contacts);
        }

        /// <summary>
        /// Clearing the text, or leaving only whitespace, restores the full list at once. A
        /// whitespace-only keyword reaching OnSearch would still be treated as a search term.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchBarText" && string.IsNullOrWhiteSpace(SearchViewModel.SearchBarText))
            {
                Contacts = new ObservableCollection<ContactCellViewModel>(_contactList);
                OnPropertyChanged(() => Contacts);
            }
        }

        protected override void DoDispose()
        {
            // Handlers are removed before base disposal; cells are unhooked from the ones
            // currently in Contacts.
            SearchViewModel.PropertyChanged -= OnPropertyChanged;

            foreach (var cell in Contacts)
            {
                cell.AddContact -= OnAddContact;
            }
            base.DoDispose();
        }
    }
}
