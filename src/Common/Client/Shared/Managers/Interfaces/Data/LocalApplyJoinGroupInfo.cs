namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A request to join one of this account's groups, kept locally under the apply id.
    /// </summary>
    public class LocalApplyJoinGroupInfo : LocalApplyFriendInfo
    {
        public string GroupId { get; set; }
    }
}
