/*
 * Holds the avatar bytes shown and raises PropertyChanged when they are replaced. It also fetches
 * the account and UI managers from AppManager once, at construction, for its subclasses to use.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// Base of the avatar pages: the avatar shown and the managers that change it.
    /// </summary>
    internal abstract class AvatarPageBaseViewModel : BasePageViewModel
    {
        private byte[] _avatar;

        protected IAccountManager AccountManager { get; }

        protected IUIManager UiManager { get; }

        public byte[] Avatar
        {
            get { return _avatar; }
            protected set
            {
                // This compares array references, not contents. Setting a new array with equal
                // bytes still raises PropertyChanged, while changing bytes inside the same array
                // raises nothing.
                if (_avatar != value)
                {
                    _avatar = value;
                    OnPropertyChanged(() => Avatar);
                }
            }
        }

        protected AvatarPageBaseViewModel()
        {
            AccountManager = AppManager.Instance.GetManager<IAccountManager>();
            UiManager = AppManager.Instance.GetManager<IUIManager>();
        }
    }
}
