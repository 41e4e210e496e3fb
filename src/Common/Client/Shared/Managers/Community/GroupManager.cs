/*
 * Keeps the account's groups and each group's member list in memory and keeps them in step with
 * the local store and the community service. The constructor subscribes handlers to community and
 * message-center events. Those handlers and the public async methods all change the same three
 * things: the _groups list, the GroupMembers dictionary keyed by group id, and the persisted rows
 * in LocalDataManager. GroupMembers stays null until LoadDataBeforeShowMainPage runs
 * LoadLocalGroups, so that call has to come before any handler that reads it. Member changes
 * during a sync only flag rows with IsRemoved, while deleting a group deletes its member rows
 * outright.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    public class GroupManager : AddressManagerBase<LocalGroupAddress>, IGroupManager
    {
        /// <summary>
        /// Cached member lists keyed by group id. LoadLocalGroups replaces the whole dictionary,
        /// and entries are added or dropped as groups join or leave _groups.
        /// </summary>
        public Dictionary<string, List<LocalTableMember>> GroupMembers
        {
            get;
            private set;
        }

        /// <summary>
        /// The in-memory group list. Every add and remove goes through OncollectionChangedCallback,
        /// which passes the change on to the base address manager.
        /// </summary>
        private NotificationList<LocalGroupAddress> _groups;

        public IEnumerable<LocalGroupAddress> Groups
        {
            get
            {
                return _groups;
            }
        }

        /// <summary>
        /// Raised after a cached group's member list changes. The args carry the group id and,
        /// after a sync, the members whose names changed.
        /// </summary>
        public event EventHandler<GroupChangedMembersArgs> GroupMembersChanged;

        /// <summary>
        /// Re-raises the incoming join request after it has been stored, passing the same args
        /// object.
        /// </summary>
        public event EventHandler<ApplyJoinInGroupEventArgs> JoinInGroupReceived;

        public GroupManager() : base()
        {
            // The list has to exist before the event handlers are attached, because every handler
            // below reads or changes it.
            _groups = new NotificationList<LocalGroupAddress>(OncollectionChangedCallback);
            MiviVelClientManager.Community.GroupsLoaded
                               += OnGroupLoaded;
            MiviVelClientManager.Community.ApplyJoinInGroupReceived
                               += OnApplyJoinInGroupReceived;
            MiviVelClientManager.Community.GroupMemberRemoved
                               += OnGroupMemberRemoved;
            MiviVelClientManager.Community.JoinGroupAllowed
                               += OnJoinGroupAllowed;
            MiviVelClientManager.Community.ContactInfoChanged += OnContactInfoChanged;
            MiviVelClientManager.Community.GroupCreated += OnGroupCreated;
            MiviVelClientManager.MessageCenter.ChatTableCreated += OnTableCreated;
            MiviVelClientManager.Community.GroupDismissed += OnGroupDismissed;
        }

        /// <summary>
        /// Passes the added and removed items of each list change to the base class, so the base
        /// sees every change made to _groups.
        /// </summary>
        private void OncollectionChangedCallback(object sender, CollectionChangedArgs<LocalGroupAddress> e)
        {
            OnAddressCollectionChanged(e.AddedItems, e.RemovedItems);
        }

        void OnContactInfoChanged(object sender, IChangedContactInfo e)
        {
            // Only display-name changes are handled here; any other IChangedContactInfo is
            // ignored.
            var nameChangedArg = e as ChangedContactDisplayName;
            if (nameChangedArg == null)
            {
                return;
            }
            // Renames the contact in every cached group that lists them, so a person in three
            // groups is renamed in all three lists.
            foreach (var memberList in GroupMembers.Values)
            {
                var changedMember = memberList.FirstOrDefault(m => m.MemberId == nameChangedArg.ContactId);
                if (changedMember != null)
                {
                    changedMember.MemberName = nameChangedArg.DisplayName;
                }
            }
            // Also renames the stored member rows for that contact in every table, whether or not
            // a group for that table is cached.
            var tableMembers = LocalDataManager.GetMany<LocalTableMember>(m => m.MemberId == nameChangedArg.ContactId)
                                               .ToList();
            tableMembers.ForEach(m => m.MemberName = nameChangedArg.DisplayName);
            LocalDataManager.StoreMany(tableMembers);
        }

        public void LoadDataBeforeShowMainPage()
        {
            // Loads the cached groups and their member lists from the local store before the main
            // page shows.
            Logger.WriteLineInfo("Begin GroupManager OnLogin ");
            LoadLocalGroups();
            Logger.WriteLineInfo("End GroupManager OnLogin ");
        }

        /// <summary>
        /// Adds a group the account has been allowed to join, with an empty member list. Members
        /// are filled in later by UpdateGroupMembers.
        /// </summary>
        void OnJoinGroupAllowed(object sender, LocalGroupAddress e)
        {
            _groups.Add(e);
            GroupMembers.Add(e.Id, new List<LocalTableMember>());
        }

        void OnGroupMemberRemoved(object sender, GroupMemberRemovedArgs e)
        {
            // Removal events for groups that aren't cached are ignored.
            var existingGroup = _groups.FirstOrDefault(m => m.Id == e.GroupId);
            if (existingGroup == null)
            {
                return;
            }
            // If the removed member is the signed-in account, the whole group goes away locally.
            // Otherwise only that member's entry and row are removed.
            if (e.MemberId == LocalDataManager.AccountId)
            {
                DeleteGroup(existingGroup);
            }
            else
            {
                DeleteGroupMember(e.GroupId, e.MemberId);
            }
        }

        void LoadLocalGroups()
        {

            // Builds a new dictionary on each call, dropping any member lists cached before.
            GroupMembers = new Dictionary<string, List<LocalTableMember>>();
            var existedGroups = LocalDataManager.GetAll<LocalGroupAddress>()
                                                .ToList();
            // The returned disposable is held for the whole batch of adds and released at the end
            // of the using block.
            using (_groups.LockOnCollectionChanged())
            {
                foreach (var group in existedGroups)
                {
                    // A stored group whose id is already in _groups is skipped, so the same id is
                    // never added twice.
                    var existedGroup = _groups.FirstOrDefault(g => g.Id == group.Id);
                    if (existedGroup == null)
                    {
                        _groups.Add(group);
                        // Only rows not flagged IsRemoved count as current members.
                        var localTableMembers = LocalDataManager.GetMany<LocalTableMember>(m => m.TableId == group.Id  && !m.IsRemoved)
                                                                .ToList();
                        GroupMembers.Add(group.Id, localTableMembers);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the local list match the server's list of groups. Example: local {A, B} and server
        /// {B, C} adds and stores C, then deletes A.
        /// </summary>
        void OnGroupLoaded(object sender, IList<LocalGroupAddress> newGroups)
        {
            // Both id sequences are lazy and are enumerated again on each Contains call.
            var newGroupIds = newGroups.Select(n => n.Id);
            var oldGroupIds = _groups.Select(m => m.Id);

            using (_groups.LockOnCollectionChanged())
            {
                // Materialized with ToList before AddRange, so the groups just added don't show up
                // in this filter's result.
                var addedGroups = newGroups.Where(m => !oldGroupIds.Contains(m.Id))
                                           .ToList();
                if (addedGroups.Any())
                {
                    _groups.AddRange(addedGroups);
                    LocalDataManager.StoreMany(addedGroups);
                }

             
                // ToList is needed because DeleteGroup removes items from _groups, and enumerating
                // _groups while it changes would throw.
                var deletedGroupAddresses = _groups.Where(m => !newGroupIds.Contains(m.Id))
                                                   .ToList();
                deletedGroupAddresses.ForEach(DeleteGroup);
            }
        }

        void OnGroupCreated(object sender, LocalGroupAddress groupAddress)
        {
            // A created group whose id is already listed is neither added nor stored again.
            if (!_groups.Select(m => m.Id)
                    .Contains(groupAddress.Id))
            {
                _groups.Add(groupAddress);
                LocalDataManager.Store(groupAddress);
            }
        }

        void OnGroupDismissed(object sender, string groupId)
        {
            // A dismissal for an unknown group id does nothing.
            var tobeDeleted = _groups.FirstOrDefault(x => x.Id == groupId);
            if (tobeDeleted != null)
            {
                DeleteGroup(tobeDeleted);
            }
        }

        public IEnumerable<LocalApplyJoinGroupInfo> GetAllApplyJoinGroupInfInfoes()
        {
            // Returns stored join requests, newest CreateTime first.
            return LocalDataManager.GetAll<LocalApplyJoinGroupInfo>()
                                   .OrderByDescending(m => m.CreateTime);
        }

        public async Task<IEnumerable<LocalGroupAddress>> SearchGroupAddress(string keyword)
        {
            try
            {
                // Any failure is logged and turned into an empty list, so callers never see the
                // exception.
                return await MiviVelClientManager.Community.SearchGroupAddress(keyword);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Search group address failed {0}", ex));
            }
            return new List<LocalGroupAddress>();
        }

        public async Task<bool> AcceptJoinIntoGroupAsync(LocalApplyJoinGroupInfo applyJoinGroupInfo)
        {
            var joinGroupResult = false;
            try
            {
                // The result counts as true only when the service returns Success and the group is
                // cached locally.
                var result = await MiviVelClientManager.Community.AcceptJoinIntoGroupAsync(applyJoinGroupInfo.Id);
                joinGroupResult = result == AcceptApplyEnum.Success;
                if (joinGroupResult)
                {
                    if (applyJoinGroupInfo.GroupId != null && GroupMembers.ContainsKey(applyJoinGroupInfo.GroupId))
                    {
                        // The member id joins group id and sender id with a pipe. Example: group
                        // "g1" and sender "u7" give "g1|u7".
                        var member = new LocalTableMember
                        {
                            Id = $"{applyJoinGroupInfo.GroupId}|{applyJoinGroupInfo.SenderId}",
                            TableId = applyJoinGroupInfo.GroupId,
                            MemberId = applyJoinGroupInfo.SenderId,
                            SmallAvatar = applyJoinGroupInfo.SmallAvatar
                        };
                        GroupMembers[applyJoinGroupInfo.GroupId]
                            .Add(member);
                        // Any earlier row for this member and group is deleted first, so Store
                        // leaves exactly one row.
                        LocalDataManager.Delete<LocalTableMember>(
                            m => m.MemberId == applyJoinGroupInfo.SenderId
                                 && m.TableId == applyJoinGroupInfo.GroupId);
                        LocalDataManager.Store(member);

                        applyJoinGroupInfo.ApplyStatus = ApplyStatus.Accept;
                        LocalDataManager.Store(applyJoinGroupInfo);
                    }
                    else
                    {
                        // The service accepted the request, but the group isn't cached, so the
                        // request is stored as Reject and false is returned.
                        applyJoinGroupInfo.ApplyStatus = ApplyStatus.Reject;
                        LocalDataManager.Store(applyJoinGroupInfo);
                        joinGroupResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Accept join into group async {0}", ex));
            }
            return joinGroupResult;
        }

        public async Task<GroupDetail> GetGroupDetailAsync(string groupId)
        {
            // Stays null if the service call throws. A returned detail is passed back to the
            // caller even when it is marked deleted.
            GroupDetail groupDetail = null;
            try
            {
                groupDetail = await MiviVelClientManager.Community.GetGroupDetailAsync(groupId);
                if (groupDetail != null)
                {
                    // A group the server reports as deleted is removed locally. Otherwise its
                    // member list is synced.
                    if (groupDetail.IsDeleted)
                    {
                        var existingGroup = _groups.FirstOrDefault(m => m.Id == groupDetail.Id);
                        if (existingGroup != null)
                        {
                            DeleteGroup(existingGroup);
                        }
                    }
                    else
                    {
                        UpdateGroupMembers(groupDetail.Id, groupDetail.Members);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Get group detail async failed {0}", ex));
            }
            return groupDetail;
        }

        public async Task<ApplyResultInfo> ApplyJoinIntoGroupAsync(string groupId, string description = "")
        {
            try
            {
                return await MiviVelClientManager.Community.ApplyAsync(ApplyType.JoinGroup, groupId, description);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Apply join into group async failed {0}", ex));
            }
            // On failure the result has an empty id and Fail.
            return new ApplyResultInfo(string.Empty, ApplyResult.Fail);
        }

        public async Task<CreateGroupOutcome> CreateGroupAsync(
            string groupName,
            IEnumerable<LocalUserAddress> members)
        {
            // Turns members into an array only once, so the sequence isn't enumerated more than
            // once.
            var localUserAddresses = members as LocalUserAddress[] ?? members.ToArray();
            try
            {
                var result = await MiviVelClientManager.Community.CreateGroupAsync(
                    groupName,
                    localUserAddresses.Select(m => m.Id)
                                      .ToArray());
                // On success the group is added with the given name and the id the server
                // returned. Its members are not cached here.
                if (result.CreateGroupStatus == CreateGroupStatus.Success)
                {
                    var groupAddress = new LocalGroupAddress
                    {
                        Name = groupName,
                        Id = result.Id
                    };
                    _groups.Add(groupAddress);

                    LocalDataManager.Store(groupAddress);
                }
                // Results other than Success are passed back unchanged, and nothing is stored for
                // them.
                return result;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Create group async failed {0}", ex));
            }
            return new CreateGroupOutcome(CreateGroupStatus.Fail);
        }

        public async Task<bool> ExitGroupAsync(string groupId)
        {
            var exitResult = false;
            // Groups that aren't cached return false without calling the service.
            var existingGroup = _groups.FirstOrDefault(m => m.Id == groupId);
            if (existingGroup != null)
            {
                try
                {
                    exitResult = await MiviVelClientManager.Community.ExitFromGroupAsync(groupId);
                    if (exitResult)
                    {
                        // The group is removed locally only after the service confirms the exit.
                        DeleteGroup(existingGroup);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError(string.Format("Exit group async failed {0}", ex));
                }
            }
            return exitResult;
        }

        public async Task<bool> DismissGroupAsync(string groupId)
        {
            var group = _groups.FirstOrDefault(m => m.Id == groupId);

            if (group != null)
            {
                try
                {
                    // Returns the service result without removing anything locally.
                    // OnGroupDismissed does that when the GroupDismissed event arrives.
                    return await MiviVelClientManager.Community.DismissGroupAsync(groupId);
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError(string.Format("Dismiss group async failed {0}", ex));
                }
            }
            return false;
        }

        /// <summary>
        /// Sends member additions and removals to the service and, on Success, applies them to
        /// storage and to the cache. Example: add u1 (which has a stored row) and u2 (no row),
        /// remove u3. Then u1's row is revived, a row "groupId|u2" is created, and u3's row is
        /// flagged IsRemoved.
        /// </summary>
        public async Task<ChangeMemberStatus> ChangeGroupMembersAsync(
            string groupId,
            IEnumerable<LocalUserAddress> addedMembers,
            IEnumerable<LocalUserAddress> removedMembers)
        {
            var localUserAddresses = addedMembers as LocalUserAddress[] ?? addedMembers.ToArray();
            var newMemberIds = localUserAddresses.Select(m => m.Id)
                                                 .ToList();
            var removeMemberIds = removedMembers.Select(m => m.Id)
                                                .ToList();
            try
            {
                var result = await MiviVelClientManager.Community.ChangeGroupMembersAsync( groupId, newMemberIds, removeMemberIds);
                if (result.ChangeMemberStatus == ChangeMemberStatus.Success)
                {
                    // Deletes stored join requests from any removed member, matched by sender id
                    // only.
                    if (removeMemberIds.Count > 0)
                    {
                        foreach (var info in LocalDataManager.GetAll<LocalApplyJoinGroupInfo>()
                                                             .ToList())
                        {
                            if (removeMemberIds.Any(d => d == info.SenderId))
                            {
                                LocalDataManager.Delete<LocalApplyJoinGroupInfo>(info.Id);
                            }
                        }
                    }
                    var localTableMembers = new List<LocalTableMember>();

                    // Added members who already have a row for this group get their old row back
                    // with IsRemoved cleared, instead of a new one.
                    var existedTableMembers = LocalDataManager.GetMany<LocalTableMember>(
                        m => newMemberIds.Contains(m.MemberId) && m.TableId == groupId)
                                                              .ToList();
                    existedTableMembers.ForEach(m => m.IsRemoved = false);
                    localTableMembers.AddRange(existedTableMembers);
                    // Only added users with no row for this group get a new row. The lazy Select
                    // runs once, at AddRange.
                    var newMembers = localUserAddresses.Where(
                        u => existedTableMembers.All(m => m.MemberId != u.Id))
                                                       .Select(
                                                           m =>
                                                           new LocalTableMember
                                                           {
                                                               Id = $"{groupId}|{m.Id}",
                                                               MemberId = m.Id,
                                                               SmallAvatar = m.SmallAvatar,
                                                               MemberName = m.DisplayName,
                                                               TableId = groupId
                                                           });


                    localTableMembers.AddRange(newMembers);

                    // Removed members keep their rows, flagged IsRemoved, rather than being
                    // deleted.
                    var removedTableMembers = LocalDataManager.GetMany<LocalTableMember>(
                        m => removeMemberIds.Contains(m.MemberId) && m.TableId == groupId)
                                                              .ToList();
                    removedTableMembers.ForEach(m => m.IsRemoved = true);

                    LocalDataManager.StoreMany(removedTableMembers);
                    LocalDataManager.StoreMany(localTableMembers);

                    // The cache is changed and the event raised only for groups already cached.
                    // Additions go in first, then every entry for a removed id is taken out.
                    if (GroupMembers.ContainsKey(groupId))
                    {
                        GroupMembers[groupId]
                            .AddRange(localTableMembers);
                        GroupMembers[groupId]
                            .RemoveAll(m => removeMemberIds.Contains(m.MemberId));
                        GroupMembersChanged?.Invoke(this, new GroupChangedMembersArgs(groupId));
                    }
                }
                // A status other than Success is returned without any local change. Exceptions
                // give Fail.
                return result.ChangeMemberStatus;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Change Group Members Async {0}", ex));
            }
            return ChangeMemberStatus.Fail;
        }

        /// <summary>
        /// Handles a newly created chat table. For a non-group table, its stored member rows are
        /// replaced wholesale with the table's members.
        /// </summary>
        void OnTableCreated(object sender, LocalChatTable e)
        {
            var localTableMembers = e.TableMembers.ToList();
            var groupId = e.Id;
            if (!e.IsGroup)
            {
                LocalDataManager.Delete<LocalTableMember>(m => m.TableId == groupId);
                LocalDataManager.StoreMany(localTableMembers);
                return;
            }
            // For group tables the member list goes through the diffing sync instead.
            UpdateGroupMembers(groupId, localTableMembers);
        }

        /// <summary>
        /// Makes the cache and stored rows for groupId match the given members and raises
        /// GroupMembersChanged only when something differs. Example: stored {u1 "Ann", u2 "Bo"} and
        /// incoming {u1 "Anna", u3 "Cy"}. Then u2 is flagged removed, u3 is stored, u1 is renamed
        /// to "Anna", and the event carries [u1].
        /// </summary>
        void UpdateGroupMembers(string groupId, List<LocalTableMember> localTableMembers)
        {
            var changed = false;
            if (!GroupMembers.ContainsKey(groupId))
            {
                // For an uncached group the comparison is with the stored non-removed rows.
                // SequenceEqual depends on order and on the element type's Equals.
                if (!LocalDataManager.GetMany<LocalTableMember>(m => m.TableId == groupId  && !m.IsRemoved)
                                     .ToList()
                                     .SequenceEqual(localTableMembers))
                {
                    changed = true;
                }
                // The incoming list is cached whether or not a change was found.
                GroupMembers.Add(groupId, localTableMembers);
            }
            else
            {

                if (!GroupMembers[groupId]
                        .SequenceEqual(localTableMembers))
                {
                    changed = true;
                }
            }

            if (changed)
            {
                // Left lazy, so each Where below queries stored rows for this table, flagged ones
                // included.
                var oldLocalTableMembers = LocalDataManager.GetMany<LocalTableMember>(m => m.TableId == groupId);
                // Stored rows whose member is missing from the incoming list. They are flagged
                // IsRemoved below rather than deleted.
                var deletedTableMemberList = oldLocalTableMembers.Where(
                    m => localTableMembers.All(t => t.MemberId != m.MemberId))
                                                                 .ToList();
                // Incoming members with no stored row at all, including flagged ones. These are
                // stored as new rows.
                var newTableMemberList = localTableMembers.Where(x => oldLocalTableMembers.All(t => t.MemberId != x.MemberId))
                                                          .ToList();
                // Flagged rows whose member is back in the incoming list have the flag cleared.
                var revivedTableMemberList = oldLocalTableMembers.Where(
                    m => m.IsRemoved && localTableMembers.Any(t => t.MemberId == m.MemberId))
                                                                 .ToList();
                revivedTableMemberList.ForEach(m => m.IsRemoved = false);
                foreach (var item in deletedTableMemberList)
                {
                    item.IsRemoved = true;
                }
                LocalDataManager.StoreMany(deletedTableMemberList);
                LocalDataManager.StoreMany(newTableMemberList);
                LocalDataManager.StoreMany(revivedTableMemberList);


                // After storing, reads the current rows again and keeps those whose incoming
                // counterpart has a different name.
                var updatedTableMemberList = LocalDataManager.GetMany<LocalTableMember>(
                    m => m.TableId == groupId  && !m.IsRemoved)
                                                             .ToList()
                                                             .Where(
                                                                 x =>
                                                                 localTableMembers.FirstOrDefault(
                                                                     t =>
                                                                     t.MemberId == x.MemberId
                                                                     && t.MemberName != x.MemberName) != null)
                                                             .ToList();
                foreach (var tableMember in updatedTableMemberList)
                {
                    foreach (var localTableMember in localTableMembers)
                    {
                        if (tableMember.MemberId == localTableMember.MemberId)
                        {
                            tableMember.MemberName = localTableMember.MemberName;
                        }
                    }
                }
                // Each renamed row is deleted and then stored again, so the store holds the
                // updated name.
                LocalDataManager.DeleteMany(updatedTableMemberList);
                LocalDataManager.StoreMany(updatedTableMemberList);


                // The incoming list replaces the cached one.
                GroupMembers[groupId] = localTableMembers;
                GroupMembersChanged?.Invoke(this, new GroupChangedMembersArgs(groupId, updatedTableMemberList));
            }
        }

        /// <summary>
        /// Removes a group everywhere: its chat table, the list entry, the stored address and, if
        /// cached, its member rows and related join requests.
        /// </summary>
        void DeleteGroup(LocalGroupAddress existingGroup)
        {
            AppManager.Instance.GetManager<IMessageManager>()
                   .RemoveChatTable(existingGroup.Id, true);
            _groups.Remove(existingGroup);
            LocalDataManager.Delete(existingGroup);
            // Member rows and join requests are cleaned up only when the group's members are
            // cached. Otherwise only the address and chat table go.
            if (GroupMembers.ContainsKey(existingGroup.Id))
            {
                LocalDataManager.Delete<LocalTableMember>(m => m.TableId == existingGroup.Id);
                List<LocalTableMember> groupMemberDelete;
                if (GroupMembers.TryGetValue(existingGroup.Id, out groupMemberDelete))
                {
                    // Deletes stored join requests whose sender was a member of this group,
                    // matched by sender id across all groups.
                    foreach (var info in LocalDataManager.GetAll<LocalApplyJoinGroupInfo>()
                                                         .ToList())
                    {
                        if (groupMemberDelete.Any(d => d.MemberId == info.SenderId))
                        {
                            LocalDataManager.Delete<LocalApplyJoinGroupInfo>(info.Id);
                        }
                    }
                }
                // The cache entry goes last because the loop above still reads it.
                GroupMembers.Remove(existingGroup.Id);
            }
        }

        /// <summary>
        /// Removes one member from a cached group. Unlike a sync, this deletes the stored row
        /// instead of flagging it.
        /// </summary>
        void DeleteGroupMember(string groupId, string memberId)
        {
            if (GroupMembers.ContainsKey(groupId))
            {
                var groupMember = GroupMembers[groupId]
                    .FirstOrDefault(m => m.MemberId == memberId && m.TableId == groupId);
                if (groupMember != null)
                {
                    GroupMembers[groupId]
                        .Remove(groupMember);
                    LocalDataManager.Delete<LocalTableMember>(
                        d => d.MemberId == groupMember.MemberId && d.TableId == groupMember.TableId);
                    // Raised only when the member was found in the cached list.
                    GroupMembersChanged?.Invoke(this, new GroupChangedMembersArgs(groupId));
                }
            }
        }

        void OnApplyJoinInGroupReceived(object sender, ApplyJoinInGroupEventArgs e)
        {
            // The request is stored first as Unhandle, stamped with local time, so listeners of
            // JoinInGroupReceived can already read it from GetAllApplyJoinGroupInfInfoes.
            LocalDataManager.Store(new LocalApplyJoinGroupInfo
            {
                Id = e.AppllyId,
                SenderId = e.SenderId,
                CreateTime = DateTime.Now,
                GroupId = e.GroupId,
                ApplyStatus = ApplyStatus.Unhandle,
                RequestMessage = e.ApplyMessage,
                SenderName = e.SenderName,
                SmallAvatar = e.SenderSmallAvatar
            });
            JoinInGroupReceived?.Invoke(this, e);
        }


        /// <summary>
        /// Detaches the same eight handlers the constructor attached.
        /// </summary>
        protected override void OnDisposeManagedResource()
        {
            MiviVelClientManager.Community.GroupsLoaded
                               -= OnGroupLoaded;
            MiviVelClientManager.Community.ApplyJoinInGroupReceived
                               -= OnApplyJoinInGroupReceived;
            MiviVelClientManager.Community.GroupMemberRemoved
                               -= OnGroupMemberRemoved;
            MiviVelClientManager.Community.JoinGroupAllowed
                               -= OnJoinGroupAllowed;
            MiviVelClientManager.MessageCenter.ChatTableCreated
                               -= OnTableCreated;
            MiviVelClientManager.Community.GroupCreated
                               -= OnGroupCreated;
            MiviVelClientManager.Community.ContactInfoChanged -= OnContactInfoChanged;
            MiviVelClientManager.Community.GroupDismissed -= OnGroupDismissed;
        }
        #region ICacheManager implementation

        /// <summary>
        /// Clears only the in-memory cache; stored groups and members are not touched.
        /// </summary>
        public void ClearCache()
        {
            _groups.Clear();
            // Null-conditional because GroupMembers is null until LoadLocalGroups has run.
            GroupMembers?.Clear();
        }

        #endregion
    }
}
