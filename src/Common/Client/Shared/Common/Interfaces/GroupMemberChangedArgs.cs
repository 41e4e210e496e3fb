/*
 * Event data for one change to a group's membership: the members added, the members removed, and a
 * flag telling whether the change may be applied.
 */
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// 群成员添加移出事件参数
    /// </summary>
    public class GroupMemberChangedArgs<T>: EventArgs where T: GroupMemberBaseViewModel
	{
        /// <summary>
        ///  是否可以应用
        /// </summary>
        public bool CommandEnable { get; }

        /// <summary>
        /// 增加的成员
        /// </summary>
        public IList<T> AddGroupMembers { get; }
        /// <summary>
        /// 移出的成员
        /// </summary>
        public IList<T> RemoveGroupMembers { get; }

		/// <summary>
		/// Both lists are kept as the same references the caller passed, so later edits to them
		/// show through this object.
		/// </summary>
		public GroupMemberChangedArgs(IList<T> addGroupMembers, IList<T> removeGroupMembers,bool commandEnable)
		{
		    CommandEnable = commandEnable;
			AddGroupMembers = addGroupMembers;
			RemoveGroupMembers = removeGroupMembers;
		}
	}
}
