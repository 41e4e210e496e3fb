/*
 * Page that edits the remark name a user sees for a contact. AliasName starts from the given name
 * and is changed through binding. The OK command checks the length, asks the contacts manager to
 * store the name for _userId, and then either closes the page or shows a failure hint.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    class SetRemarkPageViewModel : BasePageViewModel, ISetRemarkPageViewModel
    {
        #region Fields

        private readonly string _userId;

        private string _aliasName;

        private readonly IContactsManager _contactsManager;
        private readonly string _nickOrUserName;

        #endregion

        #region Constructors

        public SetRemarkPageViewModel(string userId, string name, string nickOrUserName)
        {
            _userId = userId;
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();

            ApplyAliasNameCommand = new ButtonCommand(OnApplyAliasNameCommandExecute, "")
            {
                Description = "OK",
                IsEnabled = true
            };

            // The value is set through the property so a change notification is raised; _aliasName
            // starts out null, so any non-null name counts as a change.
            AliasName = name;
            _nickOrUserName = nickOrUserName;
        }

        #endregion

        #region Properties

        public ButtonCommand ApplyAliasNameCommand { get; }

        public string AliasName
        {
            get
            {
                return _aliasName;
            }
            set
            {
                if (_aliasName != value)
                {
                    _aliasName = value;
                    OnPropertyChanged(nameof(AliasName));
                }
            }
        }

        #endregion

        #region Event Behaviour

        private async void OnApplyAliasNameCommandExecute(object obj)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            // The length check runs before any server call. A name that is too long shows a hint
            // and leaves the page open.
            if (!CheckAliasNameLength())
            {
                uiManager.ShowHintMessage("RemarkNameLengthError");
                return;
            }

            // IsBusy covers only the server call. It is cleared before the result is examined.
            IsBusy = true;
            var result = await _contactsManager.SetContactRemarkName(_userId, AliasName);
            IsBusy = false;
            if (result)
            {
                // On success the page closes; on failure it stays open with the entered name kept.
                OnClosedRequest();
            }
            else
            {
                uiManager.ShowHintMessage("AlterRemarkFailed");
            }
        }

        #endregion

        #region Other Methods
        private bool CheckAliasNameLength()
        {
            // The limit is counted in string Length, so 20 characters pass and 21 fail; an empty
            // name passes.
            if (_aliasName.Length > 20)
            {
                return false;
            }

            return true;
        }

        #endregion


    }
}
