/*
 * Result of editing a group's members: the edit status plus, optionally, the user IDs that could
 * not be added. InvalidUserIds is null when the caller passes none, so readers must check for
 * null.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 编辑群成员的状态
    /// </summary>
    public class ChangeGroupMemberStatus
    {
        /// <summary>
        /// 添加无效ID，只有用户返回添加时有效
        /// </summary>
        public IEnumerable<string> InvalidUserIds { get; }

        /// <summary>
        /// 编辑成员状态
        /// </summary>
        public ChangeMemberStatus ChangeMemberStatus { get; }

        public ChangeGroupMemberStatus(ChangeMemberStatus changeStatus, IEnumerable<string> invalidUserIds = null)
        {
            ChangeMemberStatus = changeStatus;
            InvalidUserIds = invalidUserIds;
        }
    }
}
