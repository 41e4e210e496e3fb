using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// A contact's avatar shown large, by the token of its image.
    /// </summary>
    public class HeadImagePreviewViewModel : BasePageViewModel, IHeadImagePreviewViewModel
    {
        public string AvatarImageToken { get; }

        public HeadImagePreviewViewModel(string avatarImageToken)
        {
            AvatarImageToken = avatarImageToken;
        }
    }
}
