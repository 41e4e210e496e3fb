using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// A tile of the group member grid: a member or an operation.
    /// </summary>
    public abstract class GroupMemberBaseViewModel : ViewModel
    {
        public byte[] Icon { get; protected set; }

        public string DisplayName { get; protected set; }
    }
}
