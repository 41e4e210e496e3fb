using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// Shows the account's avatar before the user picks a new one; AvatarImageToken names the
    /// full-size image in the storage.
    /// </summary>
    internal class AlterAvatarPageViewMode : AvatarPageBaseViewModel, IAlterAvatarPageViewModel
    {
        public string AvatarImageToken { get; }

        public AlterAvatarPageViewMode(string avatarImageToken, byte[] smallAvatar)
        {
            AvatarImageToken = avatarImageToken;
            Avatar = smallAvatar;
        }
    }
}
