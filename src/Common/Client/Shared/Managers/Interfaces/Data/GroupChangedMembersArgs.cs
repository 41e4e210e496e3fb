/*
 * Event arguments naming a group whose members changed, with the changed members as
 * LocalTableMember entries. The list is null when the caller omits it.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class GroupChangedMembersArgs : EventArgs
    {
        public string GroupId { get; }
        public List<LocalTableMember> ChangedMemberList { get; }

        public GroupChangedMembersArgs(string groupId,List<LocalTableMember> changedMemberList = null)
        {
            GroupId = groupId;
            ChangedMemberList = changedMemberList;
        }
    }
}
