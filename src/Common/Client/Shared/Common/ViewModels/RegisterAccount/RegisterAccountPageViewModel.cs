/*
 * Hosts the registration dialog and switches between its tabs. The constructor builds the tabs
 * from the current language: Chinese gets a phone tab and an email tab, and any other language
 * gets only the email tab. It also records the matching category on IRegisterAccountManager.
 * SelectedRegistCategory selects the tab, re-points SubmitCommand and Title, and updates the
 * manager. The page closes itself when the manager raises RegisterSuccessful. DoDispose removes
 * that handler.
 */
using System.Collections.Generic;
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Account;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RegisterAccount
{
    class RegisterAccountPageViewModel : ModalPageViewModel, IRegisterAccountViewModel
    {
        /// <summary>
        /// Fetched once in the constructor and shared by tab switching, the success handler and
        /// DoDispose.
        /// </summary>
        private readonly IRegisterAccountManager _registerAccountManager;

        public List<RegisterBaseViewModel> RegisterTabItems { get; private set; }

        #region SelectedRegistCategory

        /// <summary>
        /// Drives the title and the manager category; 0 gives "RegisterByPhone" and any other value
        /// "RegisterByEmail".
        /// </summary>
        private int _selectedRegistCategory;

        #endregion

        #region SubmitCommand

        private ButtonCommand _submitCommand;

        /// <summary>
        /// Not a command of its own: SetSubmitCommand points it at the selected tab's
        /// SubmitCommand, so the page's submit button runs that tab's registration.
        /// </summary>
        public ButtonCommand SubmitCommand
        {
            get
            {
                return _submitCommand;
            }

            private set
            {
                _submitCommand = value;
                OnPropertyChanged(() => SubmitCommand);
            }
        }
        #endregion

        #region SelectedRegisterViewModel

        private RegisterBaseViewModel _selectedRegisterViewModel;

        public RegisterBaseViewModel SelectedRegisterViewModel
        {
            get
            {
                return _selectedRegisterViewModel;
            }

            private set
            {
                if (_selectedRegisterViewModel != value)
                {
                    _selectedRegisterViewModel = value;
                    OnPropertyChanged(() => SelectedRegisterViewModel);
                }
            }
        }
        #endregion

        #region SwitchCommand

        private string _title;
        public ButtonCommand SwitchCommand { get; }
        #endregion


        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                _title = value;
                OnPropertyChanged(() => Title);
            }
        }

        public RegisterAccountPageViewModel()
        {
            _registerAccountManager = AppManager.Instance.GetManager<IRegisterAccountManager>();
            // Subscribed here and removed in DoDispose; without the removal the manager would keep
            // this page alive.
            _registerAccountManager.RegisterSuccessful += OnRegisterSuccessful;
            // A two-tab list exists only for "Chinese"; every other language gets a single email
            // tab.
            if (TranslateHelper.CurrentLanguage == "Chinese")
            {
                _selectedRegistCategory = 0;
                RegisterTabItems = new List<RegisterBaseViewModel>
                {
                    new PhoneRegisterViewModel
                    {
                        Description = "PhoneRegist",
                        IsForeign=false
                    },
                    new EmailRegisterViewModel
                    {
                        Description = "EmailRegist",
                        IsForeign=false
                    }
                };
                _registerAccountManager.CurrentRegistCategory = CurrentRegistCategory.Mobile;
            }
            else
            {
                // This is 1 although the list holds one item, so Title resolves to
                // "RegisterByEmail"; the tab itself still comes from index 0 below.
                _selectedRegistCategory = 1;
                RegisterTabItems = new List<RegisterBaseViewModel>
                {
                    new EmailRegisterViewModel
                    {
                        Description = "EmailRegist",
                        IsForeign=true
                    }
                };
                _registerAccountManager.CurrentRegistCategory = CurrentRegistCategory.Email;
            }
            // Assigned directly rather than through SelectedRegistCategory, so the constructor's
            // own category assignment stands.
            SelectedRegisterViewModel = RegisterTabItems[0];
            SetSubmitCommand();
            SwitchCommand = new ButtonCommand(OnSwitchRegisterFunction, "", null);
        }

        private void OnSwitchRegisterFunction(object obj)
        {
            // With a single tab the switch does nothing, so the setter never indexes past the end
            // of the list.
            if (RegisterTabItems.Count < 2)
            {
                return;
            }
            // Toggles 0 and 1; for example, on the phone tab a switch selects index 1, the email
            // tab.
            SelectedRegistCategory = _selectedRegistCategory == 0 ? 1 : 0;
        }

        public int SelectedRegistCategory
        {
            get
            {
                return _selectedRegistCategory;
            }

            set
            {
                // Any new value must be a valid index into RegisterTabItems, because it is used to
                // pick the tab.
                if (_selectedRegistCategory != value)
                {
                    _selectedRegistCategory = value;
                    OnPropertyChanged("SelectedRegistCategory");
                    // The tab must change before SetSubmitCommand runs, because that method reads
                    // SelectedRegisterViewModel and the new index.
                    SelectedRegisterViewModel = RegisterTabItems[_selectedRegistCategory];
                    SetSubmitCommand();
                    // Casts the tab index straight to CurrentRegistCategory, so the tab order must
                    // match that enum's values.
                    _registerAccountManager.CurrentRegistCategory = (CurrentRegistCategory)_selectedRegistCategory;
                }
            }
        }
        private void SetSubmitCommand()
        {
            SubmitCommand = SelectedRegisterViewModel.SubmitCommand;
            Title = TranslateHelper.Translate(_selectedRegistCategory == 0
                ? "RegisterByPhone"
                : "RegisterByEmail");
        }

        /// <summary>
        /// A successful registration on any tab reaches this handler through the manager and closes
        /// the modal page.
        /// </summary>
        private void OnRegisterSuccessful(object sender, CurrentRegisterAccount currentRegisterAccount)
        {
            OnClosedRequest();
        }
        protected override void DoDispose()
        {
            // Unsubscribes before base disposal so the manager no longer holds a handler for a
            // closed page.
            _registerAccountManager.RegisterSuccessful -= OnRegisterSuccessful;
            base.DoDispose();
        }
    }
}
