/*
 * Holds the name and avatar shown at the top of the "my" page and opens the profile page on
 * demand. Setting NickName or Name recomputes DisplayName, which prefers a non-blank nickname over
 * the account name. DetailCommand shows visitor accounts a hint and otherwise opens a new
 * MyInfoPageViewModel.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    public class MyPageItemAvatarViewModel : ViewModel
    {
        #region
        private string _nickName;
        private string _name;
        private string _displayName;
        private string _fullName;
        private byte[] _smallAvator;
        #endregion

        #region properties
        public string NickName
        {
            get
            {
                return _nickName;
            }
            set
            {
                if (_nickName != value)
                {
                    _nickName = value;
                    // NickName and Name raise no change notification of their own. Only the
                    // derived DisplayName is announced.
                    OnDisplayNameChanged();
                }
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnDisplayNameChanged();
                }
            }
        }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }
        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                if (_fullName != value)
                {
                    _fullName = value;
                    OnPropertyChanged(nameof(FullName));
                }
            }
        }
        public byte[] SmallAvator
        {
            get
            {
                return _smallAvator;
            }
            set
            {
                if (_smallAvator != value)
                {
                    _smallAvator = value;
                    OnPropertyChanged(nameof(SmallAvator));
                }
            }
        }

        public ButtonCommand DetailCommand { get; }
        #endregion

        #region constrcution
        public MyPageItemAvatarViewModel()
        {
            DetailCommand = new ButtonCommand(OnShowDetail);
            // Starts with the default picture so the view has an image before a real avatar is
            // assigned.
            SmallAvator = LoadImageHelper.LoadDefaultUserAvatar();
        }

        #endregion
        private void OnShowDetail(object o)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var accountManager = AppManager.Instance.GetManager<IAccountManager>();
            // Visitors get the translated "NoAuthority" hint and no page.
            if (accountManager.IsVisitor)
            {
                uiManager.ShowHintMessage(TranslateHelper.Translate("NoAuthority"));
                return;
            }
            // A new profile view model is built on each click, and the returned task is not
            // awaited.
            uiManager.ShowPageAsync<IMyInfoPageViewModel>(new MyInfoPageViewModel());
        }

        private void OnDisplayNameChanged()
        {
            // Whitespace-only nicknames count as blank. NickName " " with Name "user1" gives
            // DisplayName "user1", while NickName "Doc" gives "Doc".
            if (!string.IsNullOrWhiteSpace(NickName))
            {
                DisplayName = NickName;
            }
            else
            {
                DisplayName = Name;
            }
        }
    }
}
