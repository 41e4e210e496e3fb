using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// An operation in the member grid, shown with its image.
    /// </summary>
    public class GroupMemberButtonViewModel : GroupMemberBaseViewModel
    {
        public GroupMemberButtonViewModel(GroupOperationButton button)
        {
            DisplayName = button.Description;
            Icon = LoadImageHelper.LoadImageBytes(button.Image, true);
        }
    }
}
