/*
 * Event data naming a group and the member removed from it. Both ids are set once by the
 * constructor.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class GroupMemberRemovedArgs : EventArgs
    {
        public string GroupId { get; }

        public string MemberId { get; }

        public GroupMemberRemovedArgs(string groupId, string memberId)
        {
            GroupId = groupId;
            MemberId = memberId;
        }
    }
}
