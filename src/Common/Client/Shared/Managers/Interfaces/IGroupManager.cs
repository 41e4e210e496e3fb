/*
 * Declares the manager of the account's groups. It can create groups, apply to join, exit, dismiss
 * and change members. Groups and GroupMembers hold its current state, with GroupMembers mapping a
 * string key to a list of LocalTableMember. Changes arrive through AddressCollectionChanged and
 * GroupMembersChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The groups of the signed-in account and their members.
    /// </summary>
    public interface IGroupManager : IClientManager, ILoadDataBeforeShowMainPageManager, ICacheManager
    {
        event EventHandler<CollectionChangedArgs<LocalGroupAddress>> AddressCollectionChanged;

        event EventHandler<GroupChangedMembersArgs> GroupMembersChanged;

        IEnumerable<LocalGroupAddress> Groups { get; }

        Dictionary<string, List<LocalTableMember>> GroupMembers { get; }

        Task<GroupDetail> GetGroupDetailAsync(string groupId);

        Task<CreateGroupOutcome> CreateGroupAsync(string groupName, IEnumerable<LocalUserAddress> members);

        /// <summary>
        /// description is optional, so a join request can be sent without any text.
        /// </summary>
        Task<ApplyResultInfo> ApplyJoinIntoGroupAsync(string groupId, string description = "");

        Task<bool> ExitGroupAsync(string groupId);

        Task<bool> DismissGroupAsync(string groupId);

        /// <summary>
        /// Members are added and removed in one call that reports a single ChangeMemberStatus.
        /// </summary>
        Task<ChangeMemberStatus> ChangeGroupMembersAsync(string groupId, IEnumerable<LocalUserAddress> addedMembers, IEnumerable<LocalUserAddress> removedMembers);
    }
}
