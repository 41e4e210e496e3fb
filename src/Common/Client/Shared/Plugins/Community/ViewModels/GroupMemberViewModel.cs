using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// A member of a group in the member grid.
    /// </summary>
    public class GroupMemberViewModel : GroupMemberBaseViewModel
    {
        public string MemberId { get; }

        public GroupMemberViewModel(LocalTableMember member)
        {
            MemberId = member.MemberId;
            DisplayName = member.MemberName;
            Icon = member.DisplaySmallAvatar;
        }
    }
}
