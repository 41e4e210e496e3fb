/*
 * Manages the account's contacts and chat groups over the ClientLeaf given to Initialize. Each
 * request is sent on that leaf, with the stored account id where the server needs it, and each
 * reply is checked against the result types it may take. The reply becomes an outcome enum, client
 * address objects, null or an exception. Server notices are acknowledged with OK before their
 * events are raised. Notices that carry only an id are followed on a background task by a detail
 * request, so those events come later and on another thread. ToLocalUserAddress and
 * ToLocalGroupAddress are the shared conversions from protocol messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Chat groups of one account over its leaf. LoadGroupsAsync loads the account's groups and
    /// contacts and raises GroupsLoaded and ContactsLoaded; group notices from the server are
    /// acknowledged and raised as events.
    /// </summary>
    public class Community : ICommunity
    {
        /// <summary>
        /// Sent as the acting user in applies, group creation, leaving a group, setting remarks and
        /// phone lookups. It also filters remark notices.
        /// </summary>
        private string _accountId;
        private ClientLeaf _clientLeaf;

        public event EventHandler<IList<LocalGroupAddress>> GroupsLoaded;

        public event EventHandler<ApplyJoinInGroupEventArgs> ApplyJoinInGroupReceived;

        public event EventHandler<GroupMemberRemovedArgs> GroupMemberRemoved;

        public event EventHandler<LocalGroupAddress> JoinGroupAllowed;

        public event EventHandler<LocalGroupAddress> GroupCreated;

        public event EventHandler<string> GroupDismissed;

        public event EventHandler<IList<LocalUserAddress>> ContactsLoaded;

        public event EventHandler<IChangedContactInfo> ContactInfoChanged;

        public event EventHandler<LocalUserAddress> FriendAdded;

        public event EventHandler<string> FriendDeleted;

        public event EventHandler<ApplyBeFriendEventArgs> ApplyBeFriendReceived;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            // Notices that arrive before this subscription are missed. Dispose removes the
            // handler.
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        public async Task LoadGroupsAsync()
        {
            try
            {
                var result = GetAddressesResult.Convert(await _clientLeaf.SendAsync(new GetAddressesRequest(), 10000));
                if (result != null)
                {
                    // One GetAddresses reply carries both kinds of address; OfType splits them and
                    // drops nulls and other types. GroupsLoaded is always raised before
                    // ContactsLoaded, and both are raised even when their lists are empty.
                    var groups = result.Addresses.OfType<GroupAddressMessage>().Select(ToLocalGroupAddress).ToList();
                    GroupsLoaded?.Invoke(this, groups);
                    var contacts = result.Addresses.OfType<UserAddressMessage>().Select(ToLocalUserAddress).ToList();
                    ContactsLoaded?.Invoke(this, contacts);
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. Neither event is raised, and the returned task still
                // completes normally.
                Logger.WriteLineError($"Load groups error:{ex}");
            }
        }

        /// <summary>
        /// Every Convert is tried in turn and returns null for other kinds. Friend requests, new
        /// friends and created groups need another request first, so they run in Task.Run. The
        /// handler returns without waiting, and those events arrive afterwards on a thread-pool
        /// thread.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var applyFriendNotification = ApplyFriendNotification.Convert(e.Message);
            if (applyFriendNotification != null)
            {
                e.Reply(CCR.OK);
                // The notice object is captured by the task, so the apply id and message survive
                // after the handler returns.
                Task.Run(() => RaiseApplyBeFriendAsync(applyFriendNotification));
            }
            var beFriendsNotification = BeFriendsNotification.Convert(e.Message);
            if (beFriendsNotification != null)
            {
                e.Reply(CCR.OK);
                Task.Run(() => RaiseFriendAddedAsync(beFriendsNotification.OtherPartyId));
            }
            var deleteFriendNotification = DeleteFriendNotification.Convert(e.Message);
            if (deleteFriendNotification != null)
            {
                e.Reply(CCR.OK);
                FriendDeleted?.Invoke(this, deleteFriendNotification.FriendId);
            }
            var remarkNotification = ChangeFriendRemarkNotification.Convert(e.Message);
            // Only remark changes made by this account are acknowledged and raised. A notice with
            // another source user gets no reply here.
            if (remarkNotification != null && remarkNotification.SourceUserId == _accountId)
            {
                e.Reply(CCR.OK);
                ContactInfoChanged?.Invoke(this, new ChangedContactRemarkName(remarkNotification.TargetUserId, remarkNotification.RemarkName));
            }
            var applyNotification = ApplyJoinGroupNotification.Convert(e.Message);
            if (applyNotification != null)
            {
                e.Reply(CCR.OK);
                // The sender's name goes out empty and the avatar null, because this notice
                // carries neither and no lookup is made.
                ApplyJoinInGroupReceived?.Invoke(this, new ApplyJoinInGroupEventArgs(applyNotification.GroupId, applyNotification.ApplyId,
                    applyNotification.SenderId, string.Empty, null, applyNotification.Message));
            }
            var memberRemovedNotification = ConversationMemberRemovedNotification.Convert(e.Message);
            if (memberRemovedNotification != null)
            {
                e.Reply(CCR.OK);
                GroupMemberRemoved?.Invoke(this, new GroupMemberRemovedArgs(memberRemovedNotification.GroupId, memberRemovedNotification.AccountId));
            }
            var joinGroupNotification = JoinGroupNotification.Convert(e.Message);
            if (joinGroupNotification != null)
            {
                e.Reply(CCR.OK);
                // The notice already holds the group's address, so no follow-up request is needed.
                JoinGroupAllowed?.Invoke(this, ToLocalGroupAddress(joinGroupNotification.Group));
            }
            var groupCreatedNotification = GroupCreatedNotification.Convert(e.Message);
            if (groupCreatedNotification != null)
            {
                e.Reply(CCR.OK);
                Task.Run(() => RaiseGroupCreatedAsync(groupCreatedNotification.GroupId));
            }
            var groupDismissedNotification = GroupDismissedNotification.Convert(e.Message);
            if (groupDismissedNotification != null)
            {
                e.Reply(CCR.OK);
                GroupDismissed?.Invoke(this, groupDismissedNotification.GroupId);
            }
        }

        /// <summary>
        /// The notice carries only the id, so the group's name is asked for before the event.
        /// </summary>
        private async Task RaiseGroupCreatedAsync(string groupId)
        {
            try
            {
                var result = GetGroupAddressResult.Convert(await _clientLeaf.SendAsync(new GetGroupAddressRequest(groupId), 10000));
                // A missing or empty result raises no event and logs nothing.
                if (result?.GroupAddress != null)
                {
                    GroupCreated?.Invoke(this, ToLocalGroupAddress(result.GroupAddress));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get created group {groupId} error:{ex}");
            }
        }

        /// <summary>
        /// The notice carries only the sender's id, so the sender's name and avatar are asked for
        /// before the event; without them the name stays empty.
        /// </summary>
        private async Task RaiseApplyBeFriendAsync(ApplyFriendNotification notification)
        {
            // sender stays null when the lookup throws or finds no user. The event is still raised
            // in every case, then with a null avatar.
            LocalUserAddress sender = null;
            try
            {
                sender = (await GetUserDetailAsync(notification.SenderId))?.LocalUserAddress;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get applying user {notification.SenderId} error:{ex}");
            }
            ApplyBeFriendReceived?.Invoke(this, new ApplyBeFriendEventArgs(notification.ApplyId, notification.SenderId,
                sender?.DisplayName ?? string.Empty, sender?.SmallAvatar, notification.Message));
        }

        public async Task<IEnumerable<LocalGroupAddress>> SearchGroupAddress(string keyword)
        {
            // Unlike LoadGroupsAsync, a failed search throws to the caller. Null addresses in the
            // reply are skipped.
            var result = FindGroupAddressesResult.Convert(await _clientLeaf.SendAsync(new FindGroupAddressesRequest(keyword), 10000));
            if (result == null)
            {
                throw new InvalidOperationException("Find group addresses failed");
            }
            return result.Addresses.Where(a => a != null).Select(ToLocalGroupAddress).ToList();
        }

        public async Task<IEnumerable<LocalUserAddress>> SearchUserAddress(string keyword)
        {
            // Same pattern as SearchGroupAddress: an unexpected reply throws and null entries are
            // skipped.
            var result = FindUserAddressesResult.Convert(await _clientLeaf.SendAsync(new FindUserAddressesRequest(keyword), 10000));
            if (result == null)
            {
                throw new InvalidOperationException("Find user addresses failed");
            }
            return result.Addresses.Where(a => a != null).Select(ToLocalUserAddress).ToList();
        }

        public async Task<AcceptApplyEnum> AcceptJoinIntoGroupAsync(string applyId)
        {
            // Join approvals go out as an ApplyFriendResult with ApplyType.JoinGroup, the same
            // message AcceptBeFriendAsync sends with ApplyType.Friend. Send exceptions reach the
            // caller.
            var response = await _clientLeaf.SendAsync(new ApplyFriendResult(applyId, ApplyResultStatus.Accept, ApplyType.JoinGroup), 10000);
            if (ResultMessage.Convert(response) == CCR.OK)
            {
                return AcceptApplyEnum.Success;
            }
            if (FriendApplyByOtherExistResult.Convert(response) != null)
            {
                return AcceptApplyEnum.HandledByOther;
            }
            return AcceptApplyEnum.Fail;
        }

        /// <summary>
        /// Null when the server does not answer with the group.
        /// </summary>
        public async Task<GroupDetail> GetGroupDetailAsync(string groupId)
        {
            // The group id is taken from the argument rather than from the reply.
            var result = GetGroupFullDetailResult.Convert(await _clientLeaf.SendAsync(new GetGroupFullDetailRequest(groupId), 10000));
            if (result == null)
            {
                return null;
            }
            return new GroupDetail
            {
                Id = groupId,
                Name = result.Name,
                IsDeleted = result.IsDelete,
                Creator = result.Creator == null ? null : new LocalUserAddress
                {
                    Id = result.Creator.Id,
                    Name = result.Creator.Name,
                    FirstName = result.Creator.FirstName,
                    LastName = result.Creator.LastName
                },
                Members = result.Members.Where(m => m != null).Select(m => new LocalTableMember
                {
                    Id = $"{groupId}|{m.Id}",
                    TableId = groupId,
                    MemberId = m.Id,
                    MemberName = m.Name,
                    SmallAvatar = m.SmallHeadImage
                }).ToList()
            };
        }

        public async Task<ApplyResultInfo> ApplyAsync(ApplyType applyType, string targetId, string description)
        {
            // On success the id of the request just sent is returned as the apply id.
            var request = new ApplyFriendRequest(applyType, _accountId, targetId, description);
            var response = await _clientLeaf.SendAsync(request, 10000);
            if (ResultMessage.Convert(response) == CCR.OK)
            {
                return new ApplyResultInfo(request.Id, ApplyResult.Success);
            }
            var existResult = FriendApplyByOtherExistResult.Convert(response);
            if (existResult != null)
            {
                // When an earlier apply already exists, its id is returned instead, so the caller
                // can refer to that apply. Every other reply gives Fail with an empty id.
                return new ApplyResultInfo(existResult.ApplyId, ApplyResult.ApplyAlreadyRequestByOther);
            }
            return new ApplyResultInfo(string.Empty, ApplyResult.Fail);
        }

        public async Task<CreateGroupOutcome> CreateGroupAsync(string groupName, string[] memberIds)
        {
            var response = await _clientLeaf.SendAsync(new CreateGroupRequest(groupName, _accountId, memberIds), 10000);
            // The reply is tested as a successful result first, then as a duplicate name; anything
            // else is Fail with no group id.
            var result = CreateGroupResult.Convert(response);
            if (result != null)
            {
                return new CreateGroupOutcome(CreateGroupStatus.Success, result.GroupId);
            }
            if (DuplicatedGroupNameResult.Convert(response) != null)
            {
                return new CreateGroupOutcome(CreateGroupStatus.DuplicatedName);
            }
            return new CreateGroupOutcome(CreateGroupStatus.Fail);
        }

        public async Task<bool> ExitFromGroupAsync(string groupId)
        {
            // Leaving a group sends this account's id. DismissGroupAsync below sends only the
            // group id.
            return ResultMessage.Convert(await _clientLeaf.SendAsync(new ExitGroupRequest(_accountId, groupId), 10000)) == CCR.OK;
        }

        public async Task<bool> DismissGroupAsync(string groupId)
        {
            return ResultMessage.Convert(await _clientLeaf.SendAsync(new DismissGroupRequest(groupId), 10000)) == CCR.OK;
        }

        /// <summary>
        /// Users who are not friends of the account cannot be added; the server names them and
        /// they come back as InvalidUserIds with Fail.
        /// </summary>
        public async Task<ChangeGroupMemberStatus> ChangeGroupMembersAsync(string groupId, IEnumerable<string> addedMemberIds, IEnumerable<string> removedMemberIds)
        {
            // Added and removed members go in one request, so a single reply covers both lists.
            var response = await _clientLeaf.SendAsync(new ChangeGroupMembersRequest(groupId, addedMemberIds, removedMemberIds), 10000);
            if (ResultMessage.Convert(response) == CCR.OK)
            {
                return new ChangeGroupMemberStatus(ChangeMemberStatus.Success);
            }
            var notFriends = UsersIsNotFriendsResult.Convert(response);
            // A reply that is neither OK nor a not-friends result gives Fail with a null id list;
            // callers can tell the two failures apart by that null.
            return new ChangeGroupMemberStatus(ChangeMemberStatus.Fail, notFriends?.NotFriendIds);
        }

        /// <summary>
        /// The notice carries only the id, so the new friend's details are asked for before the
        /// event.
        /// </summary>
        private async Task RaiseFriendAddedAsync(string friendId)
        {
            try
            {
                // A null detail raises no event and logs nothing.
                var userDetail = await GetUserDetailAsync(friendId);
                if (userDetail != null)
                {
                    FriendAdded?.Invoke(this, userDetail.LocalUserAddress);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get new friend {friendId} error:{ex}");
            }
        }

        public async Task<UserDetail> GetUserDetailAsync(string userId)
        {
            var result = GetUserAddressDetailResult.Convert(await _clientLeaf.SendAsync(new GetUserAddressDetailRequest(userId), 10000));
            if (result == null)
            {
                return null;
            }
            // The account's deletion flag comes back beside the address, in UserDetail.
            return new UserDetail(new LocalUserAddress
            {
                Id = result.Id,
                Name = result.Name,
                FirstName = result.FirstName,
                LastName = result.LastName,
                FullName = $"{result.FirstName} {result.LastName}".Trim(),
                NickName = result.NickName,
                RemarkName = result.RemarkName,
                SmallAvatar = result.SmallHeadImage,
                AvatarImageToken = result.HeadImage,
                Phone = result.Phone,
                Hospital = result.Hospital,
                Region = result.Region
            }, result.IsDeleted);
        }

        public async Task<bool> SetRemarkNameAsync(string contactId, string remarkName)
        {
            var response = await _clientLeaf.SendAsync(new AddRemarkInfoRequest(_accountId, contactId, remarkName), 10000);
            // Either a dedicated AddRemarkInfoResult or a plain OK counts as success.
            return AddRemarkInfoResult.Convert(response) != null || ResultMessage.Convert(response) == CCR.OK;
        }

        public async Task<bool> DeleteFriendAsync(string friendId)
        {
            var response = await _clientLeaf.SendAsync(new DeleteFriendRequest(friendId), 10000);
            // Either a DeleteFriendResult or a plain OK counts as success.
            return DeleteFriendResult.Convert(response) != null || ResultMessage.Convert(response) == CCR.OK;
        }

        public async Task<IEnumerable<ContactInfo>> GetUsersByPhonesAsync(IEnumerable<ContactInfo> contacts)
        {
            // A null phone list is replaced by an empty one, and each contact goes out with an
            // empty address; the matched address is read from the reply. The Select is lazy and
            // runs when the request reads the contacts.
            var contactMessages = contacts.Select(c => new ContactMessage(c.ContactId, c.Phones ?? new List<string>(),
                new UserAddressMessage(string.Empty, string.Empty, null, string.Empty)));
            var result = GetAccountsByPhoneNumbersResult.Convert(await _clientLeaf.SendAsync(new GetAccountsByPhoneNumbersRequest(contactMessages, _accountId), 10000));
            if (result == null)
            {
                throw new InvalidOperationException("Get accounts by phone numbers failed");
            }
            // ToLocalUserAddress reads the address's fields directly, so every contact in the
            // reply must carry an address.
            return result.Contacts.Select(c => new ContactInfo
            {
                ContactId = c.ContactId,
                Phones = c.Phones,
                UserAddress = ToLocalUserAddress(c.UserAddress),
                IsFriend = c.IsFriend
            }).ToList();
        }

        public async Task<IEnumerable<string>> GetApplyFormsAsync(string accountId, IEnumerable<string> contactIds)
        {
            // This uses the accountId argument, not the account given to Initialize.
            var result = GetApplyFormsResult.Convert(await _clientLeaf.SendAsync(new GetApplyFormsRequest(accountId, contactIds), 10000));
            if (result == null)
            {
                throw new InvalidOperationException("Get apply forms failed");
            }
            return result.ContactIds.ToList();
        }

        public async Task<AcceptApplyEnum> AcceptBeFriendAsync(string applyId)
        {
            // Same mapping as AcceptJoinIntoGroupAsync, with ApplyType.Friend.
            var response = await _clientLeaf.SendAsync(new ApplyFriendResult(applyId, ApplyResultStatus.Accept, ApplyType.Friend), 10000);
            if (ResultMessage.Convert(response) == CCR.OK)
            {
                return AcceptApplyEnum.Success;
            }
            if (FriendApplyByOtherExistResult.Convert(response) != null)
            {
                return AcceptApplyEnum.HandledByOther;
            }
            return AcceptApplyEnum.Fail;
        }

        /// <summary>
        /// Only the fields listed here are copied. FirstName, LastName, FullName and
        /// AvatarImageToken stay at their defaults, unlike in GetUserDetailAsync.
        /// </summary>
        private static LocalUserAddress ToLocalUserAddress(UserAddressMessage message)
        {
            return new LocalUserAddress
            {
                Id = message.Id,
                Name = message.Name,
                NickName = message.NickName,
                RemarkName = message.RemarkName,
                SmallAvatar = message.SmallHeadImage,
                Phone = message.Phone,
                Hospital = message.Hospital,
                Region = message.Region
            };
        }

        private static LocalGroupAddress ToLocalGroupAddress(GroupAddressMessage message)
        {
            return new LocalGroupAddress { Id = message.Id, Name = message.Name };
        }

        /// <summary>
        /// The leaf is not closed and event subscribers stay attached. A second call only resets
        /// the fields.
        /// </summary>
        public void Dispose()
        {
            if (_clientLeaf != null)
            {
                _clientLeaf.MessageArrived -= OnMessageArrived;
            }
            _clientLeaf = null;
            _accountId = string.Empty;
        }
    }
}
