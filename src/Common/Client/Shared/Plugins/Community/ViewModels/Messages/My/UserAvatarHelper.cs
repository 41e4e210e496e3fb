/*
 * Returns the current account's small avatar bytes, or null when the account manager has no
 * account detail loaded.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    internal class UserAvatarHelper
    {
        public static byte[] GetMyAvatar()
        {
            var accountManager = AppManager.Instance.GetManager<IAccountManager>();
            return accountManager.CurrentAccountDetail?.SmallAvatar;
        }
    }
}
