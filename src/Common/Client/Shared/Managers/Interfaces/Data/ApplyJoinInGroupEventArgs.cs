/*
 * Extends the friend-request arguments with the ID of the group the sender asks to join; every
 * other value passes unchanged to the base constructor.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 加群申请事件参数
    /// </summary>
    public class ApplyJoinInGroupEventArgs : ApplyBeFriendEventArgs
    {
        /// <summary>
        /// 加入的群组Id
        /// </summary>
        public string GroupId { get; }
        public ApplyJoinInGroupEventArgs(string groupId,string appllyId, string senderId, string senderName, byte[] senderSmallAvatar,
            string applyMessage) : base(appllyId, senderId, senderName, senderSmallAvatar, applyMessage)
        {
            GroupId = groupId;
        }
    }
}
