/*
 * Hosts the password-recovery tabs in a modal page and tracks which tab is selected. The tab list
 * is fixed at construction from the current language. The selected index picks which tab's
 * SubmitCommand the page exposes and is also written to the register-account manager as the
 * current category. The page closes when the manager raises RecoverPasswordSuccessful; the
 * constructor subscribes to that event and DoDispose unsubscribes, so the page must be disposed to
 * detach from the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Account;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RecoverPassword
{
    internal class RecoverPasswordPageViewModel : ModalPageViewModel, IRecoverPasswordPageViewModel
    {
        #region  Private Member

        private readonly IRegisterAccountManager _registerAccountManager;

        private int _selectedRegistCategory;

        private ButtonCommand _submitCommand;

        #endregion

        #region Public Properties

        public IEnumerable<RecoverPasswordBaseViewModel> RecoverPasswordTabItems { get; private set; }

        public ButtonCommand SubmitCommand
        {
            get { return _submitCommand; }
            private set
            {
                _submitCommand = value;
                OnPropertyChanged(() => SubmitCommand);
            }
        }

        #endregion

        #region Constructor

        public RecoverPasswordPageViewModel()
        {
            _registerAccountManager = AppManager.Instance.GetManager<IRegisterAccountManager>();
            _registerAccountManager.RecoverPasswordSuccessful += OnRecoverPasswordSuccessful;

            _selectedRegistCategory = 0;
            // "Chinese" gets a phone tab at index 0 and an email tab at index 1, with Mobile as
            // the starting category. Any other language gets a single email tab flagged as
            // foreign, with Email as the category.
            if (TranslateHelper.CurrentLanguage == "Chinese")
            {
                RecoverPasswordTabItems = new List<RecoverPasswordBaseViewModel>
                {
                    new PhoneRecoverViewModel {Description = "MobileVerify", IsForeign = false},
                    new EmailRecoverViewModel {Description = "EmailVerify", IsForeign = false} 
                  };
                _registerAccountManager.CurrentRegistCategory = CurrentRegistCategory.Mobile;
            }
            else
            {
                RecoverPasswordTabItems = new List<RecoverPasswordBaseViewModel>
                {
                    new EmailRecoverViewModel {Description = "EmailVerify", IsForeign = true} 
                  };
                _registerAccountManager.CurrentRegistCategory = CurrentRegistCategory.Email;
            }
            // This runs after the list exists, so index 0 resolves to the first tab's
            // SubmitCommand.
            SetSubmitCommand();

        }

        

        #endregion

        public int SelectedRegistCategory
        {
            get { return _selectedRegistCategory; }
            set
            {
                if (_selectedRegistCategory != value)
                {
                    _selectedRegistCategory = value;
                    OnPropertyChanged("SelectedRegistCategory");
                    SetSubmitCommand();
                    // The index is cast straight to CurrentRegistCategory, so the category follows
                    // the tab's position number. SubmitCommand is swapped before the manager is
                    // updated.
                    _registerAccountManager.CurrentRegistCategory = (CurrentRegistCategory) _selectedRegistCategory;
                }
            }
        }

        private void SetSubmitCommand()
        {

            // ElementAtOrDefault gives null for an index outside the list, for example 1 with the
            // single email tab, and SubmitCommand then keeps its previous value.
            var item = RecoverPasswordTabItems.ElementAtOrDefault(_selectedRegistCategory);
            if (item != null)
            {
                SubmitCommand = item.SubmitCommand;
            }

        }

        private void OnRecoverPasswordSuccessful(object sender, EventArgs args)
        {
            OnClosedRequest();
        }

        #region IDisposeable implement


        protected override void DoDispose()
        {
            _registerAccountManager.RecoverPasswordSuccessful -= OnRecoverPasswordSuccessful;
            base.DoDispose();
        }

        #endregion
    }
}
