/*
 * Base for pages that pick people from a contact list. The constructor resolves the group and
 * contacts managers, creates an empty CheckedAddresses and wires the search bar so that text
 * changes rebuild Contacts from ContactList. ContactList and Addresses are never assigned here, so
 * a derived class must set them, and attach OnContactPropertyChanged to each contact, before
 * search or selection is used. Checking a contact adds it to CheckedAddresses, unchecking removes
 * it, and IsSelectAll and _isSelectAllFlag decide whether a change to select-all should also check
 * or uncheck every address. DoDispose detaches the contact and search handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
	public abstract class OperationGroupMemberBaseViewModel : BasePageViewModel, IUserSelectViewModel, ISearchViewModel
	{
        #region Fields

        private bool _isSelectAll;

        /// <summary>
        /// Gate that decides whether turning IsSelectAll off should also uncheck every address; it
        /// is false only right after a single contact was unchecked.
        /// </summary>
        private bool _isSelectAllFlag = false;

        #endregion

        #region Properties
        
        protected IGroupManager GroupManager;

        protected IContactsManager ContactsManager;

		public PrimarySearchBarViewModel SearchViewModel { get; }

        public ObservableCollection<UserAddressViewModel> Contacts { get; protected set; }

        public string HeaderDescription { get; }

		public ICommand ConfirmCommand { get; protected set; }
        
		public ObservableCollection<IAddressViewModel> Addresses { get; protected set; }

		public ObservableCollection<IAddressViewModel> CheckedAddresses { get; protected set; }

		/// <summary>
		/// Unfiltered source for Contacts; the search filter always starts from this list.
		/// </summary>
		protected IList<UserAddressViewModel> ContactList;

        public bool IsDeleteStatus { get; set; }

        public bool IsAddGroupMember { get; set; }

        public bool IsSelectAll
        {
            get
            {
                return _isSelectAll;
            }
            set
            {
                // Clearing select-all unchecks everything only when every address is still checked
                // or the flag is set. After a single uncheck, the flag is false and not all
                // addresses are checked, so the setter returns early and the other contacts keep
                // their state.
                if (!_isSelectAll.Equals(value))
                {
                    _isSelectAll = value;
                    OnPropertyChanged(() => IsSelectAll);
                    if (_isSelectAll)
                    {
                        _isSelectAllFlag = true;
                    }
                    else
                    {
                        if (Addresses.All(v => v.Checked))
                        {
                            _isSelectAllFlag = true;
                        }
                        if (!_isSelectAllFlag)
                        {
                            return;
                        }
                    }
                    // Setting the flag here means a later change to select-all made through the UI
                    // will apply to all addresses again.
                    _isSelectAllFlag = true;
                    foreach (var address in Addresses)
                    {
                        // Only UserAddressViewModel entries are toggled; other IAddressViewModel
                        // kinds in Addresses keep their Checked value.
                        var user = address as UserAddressViewModel;
                        if (user != null)
                        {
                            user.Checked = IsSelectAll;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the count of CheckedAddresses, or 0 when it is null, as the argument of the
        /// translated format string.
        /// </summary>
        public string SelectedAddressDescription => string.Format(TranslateHelper.Translate("SelectedAddressDescriptionFormat"), CheckedAddresses?.Count ?? 0);

        #endregion

        #region Constructors
        
        protected OperationGroupMemberBaseViewModel()
        {
            GroupManager = AppManager.Instance.GetManager<IGroupManager>();

            ContactsManager = AppManager.Instance.GetManager<IContactsManager>();
            // The search bar gets GetFilterData as its callback. The PropertyChanged subscription
            // also reruns the filter whenever the search text changes.
            SearchViewModel = new PrimarySearchBarViewModel(GetFilterData);
            SearchViewModel.PropertyChanged += OnSearchTextPropertyChanged;
            // Created here so the description and the check handler can be used before a derived
            // class fills the lists.
            CheckedAddresses = new ObservableCollection<IAddressViewModel>();
        }

        #endregion

        #region Event Handlers

        private void OnSearchTextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchBarText")
            {
                GetFilterData();
            }
        }

        #endregion

        #region Other Methods

        protected virtual void GetFilterData()
        {
            // With no contacts loaded, the method returns without touching Contacts, which keeps
            // its previous value.
            if (ContactList == null || !ContactList.Any())
            {
                return;
            }
            var keyword = SearchViewModel.SearchBarText;
            if (string.IsNullOrWhiteSpace(keyword))
            {
                // A blank or whitespace-only keyword shows every contact. A new collection
                // replaces Contacts on each run, which is why the property change is raised at the
                // end.
                Contacts = new ObservableCollection<UserAddressViewModel>(ContactList);
            }
            else
            {
                // Matching is a case-insensitive substring test on DisplayName and keeps
                // ContactList order. For example, the keyword "an" matches both "Anna" and "Jan".
                var list  = ContactList.Where(c => c.DisplayName.ToLower().Contains(keyword.ToLower())).ToList();
                Contacts = new ObservableCollection<UserAddressViewModel>(list);
            }
            OnPropertyChanged(() => Contacts);
        }

        protected void OnContactPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Checked")
            {
                var userViewModel = sender as UserAddressViewModel;
                // A sender of another type skips the bookkeeping, but the description below is
                // still refreshed.
                if (userViewModel != null)
                {
                    if (userViewModel.Checked)
                    {
                        // The Id check keeps duplicates out when Checked is set to true again on
                        // the same contact.
                        if (!CheckedAddresses.Any(v => v.Id == userViewModel.Id))
                        {
                            CheckedAddresses.Add(userViewModel);
                        }

                        // When the counts match, select-all turns on. For example, with 3
                        // addresses, checking the third makes the count 3. The flag is cleared
                        // first, and the setter then sets it again and re-checks every address.
                        if (CheckedAddresses.Count == Addresses.Count)
                        {
                            _isSelectAllFlag = false;
                            IsSelectAll = true;
                        }
                    }
                    else
                    {
                        // The flag must be cleared before IsSelectAll is set to false. Otherwise a
                        // flag left over from an earlier select-all would make the setter uncheck
                        // every other contact as well.
                        _isSelectAllFlag = false;
                        IsSelectAll = false;
                        var oldValue = CheckedAddresses.FirstOrDefault(v => v.Id == userViewModel.Id);
                        if (oldValue != null)
                        {
                            CheckedAddresses.Remove(oldValue);
                        }
                    }
                }
                OnPropertyChanged(() => SelectedAddressDescription);
            }
        }

		#endregion

		#region Override Methods

		/// <summary>
		/// Detaches from every contact in ContactList and from the search bar so that neither can
		/// call back into this disposed instance.
		/// </summary>
		protected override void DoDispose()
		{
			base.DoDispose();

			if (ContactList != null)
			{
				foreach (var c in ContactList)
				{
					c.PropertyChanged -= OnContactPropertyChanged;
				}
			}
			SearchViewModel.PropertyChanged -= OnSearchTextPropertyChanged;
		}

		#endregion
	}
}
