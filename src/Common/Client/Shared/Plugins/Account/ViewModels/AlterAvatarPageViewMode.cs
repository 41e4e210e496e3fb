using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// Shows the account's avatar before the user picks a new one.
    /// </summary>
    internal class AlterAvatarPageViewMode : AvatarPageBaseViewModel, IAlterAvatarPageViewModel
    {
        public AlterAvatarPageViewMode(string avatarImageToken, byte[] smallAvatar)
        {
            Avatar = smallAvatar;
        }
    }
}
