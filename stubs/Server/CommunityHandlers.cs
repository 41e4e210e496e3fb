// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// The address book, groups, chat and live talking of the accounts: friends (seeded, then made
    /// by an accepted request), remarks, groups and their chat tables, one-to-one chat tables of
    /// friends, and talks. What one account does that concerns another reaches the other's links
    /// as a push: a request to be friends, the new friendship, a chat message, a talk's start,
    /// answer and end. A request to be friends and a chat message for an account that is not
    /// logged in wait until its client loads its contacts after logging in.
    /// </summary>
    public class CommunityHandlers
    {
        private const string LivePrefix = "LIVE:";
        private const string ExamRecordPrefix = "EXAMRECORD:";

        private readonly CloudServer _server;
        private readonly object _locker = new object();
        private readonly HashSet<string> _friends = new HashSet<string>();
        private readonly Dictionary<string, string> _remarks = new Dictionary<string, string>();
        private readonly Dictionary<string, ApplyFriendRequest> _applies = new Dictionary<string, ApplyFriendRequest>();
        private readonly Dictionary<string, ChatTable> _tables = new Dictionary<string, ChatTable>();
        private readonly Dictionary<string, LiveTalkingMessage> _talks = new Dictionary<string, LiveTalkingMessage>();
        private readonly Dictionary<string, List<Message>> _kept = new Dictionary<string, List<Message>>();

        public CommunityHandlers(CloudServer server)
        {
            _server = server;
            foreach (var pair in _server.Seed.Community.Friends.Where(p => p.Count == 2))
            {
                _friends.Add(FriendKey(pair[0], pair[1]));
            }
        }

        public void Register()
        {
            _server.Handlers[AddressBookTags.GetAddresses.Id] = GetAddresses;
            _server.Handlers[AddressBookTags.FindUserAddresses.Id] = FindUserAddresses;
            _server.Handlers[AddressBookTags.GetUserAddressDetail.Id] = GetUserAddressDetail;
            _server.Handlers[AddressBookTags.ApplyAddress.Id] = Apply;
            _server.Handlers[AddressBookTags.ApplyAddressResult.Id] = AnswerApply;
            _server.Handlers[AddressBookTags.GetApplyFormsRequest.Id] = GetApplyForms;
            _server.Handlers[AddressBookTags.DeleteFriend.Id] = DeleteFriend;
            _server.Handlers[AccountTags.AddRemarkInfoRequest.Id] = AddRemark;
            _server.Handlers[AddressBookTags.CreateGroup.Id] = CreateGroup;
            _server.Handlers[AddressBookTags.GetGroupAddress.Id] = GetGroupAddress;
            _server.Handlers[AddressBookTags.GetGroupFullDetailRequest.Id] = GetGroupFullDetail;
            _server.Handlers[AddressBookTags.ChangeGroupMembers.Id] = ChangeGroupMembers;
            _server.Handlers[AddressBookTags.ExitGroup.Id] = ExitGroup;
            _server.Handlers[AddressBookTags.DismissGroup.Id] = DismissGroup;
            _server.Handlers[ChatTags.CreateChatTable.Id] = CreateChatTable;
            _server.Handlers[ChatTags.GetChatTable.Id] = GetChatTable;
            _server.Handlers[ChatTags.ValidationChatTables.Id] = ValidateChatTables;
            _server.Handlers[ChatTags.SendMessage.Id] = SendMessage;
            _server.Handlers[LiveTalkingTags.StartLiveTalkingRequest.Id] = StartLiveTalking;
            _server.Handlers[LiveTalkingTags.AcceptLiveTalkingRequest.Id] = AcceptLiveTalking;
            _server.Handlers[LiveTalkingTags.RejectLiveTalkingRequest.Id] = RejectLiveTalking;
            _server.Handlers[LiveTalkingTags.CancelLiveTalkingRequest.Id] = CancelLiveTalking;
            _server.Handlers[LiveTalkingTags.GetLiveTalkingServerUrlRequest.Id] = GetLiveTalkingServerUrl;
            _server.Handlers[LiveTalkingTags.LiveTalkingHeartRateRequest.Id] = LiveTalkingHeartRate;
        }

        /// <summary>
        /// The client asks once it has opened the account's local data after logging in: its
        /// groups' tables, with their members, and what waited for the account are pushed to it then.
        /// </summary>
        private Message GetAddresses(ServerConnection connection, Message message)
        {
            var result = new GetAddressesResult();
            List<Message> kept;
            List<ChatTable> groups;
            lock (_locker)
            {
                if (_kept.TryGetValue(connection.AccountId, out kept))
                {
                    _kept.Remove(connection.AccountId);
                }
                foreach (var friend in _server.Seed.Accounts.Where(a => IsFriend(connection.AccountId, a.Id)))
                {
                    result.AddAddress(ToUserAddress(connection.AccountId, friend));
                }
                groups = _tables.Values.Where(t => t.IsGroup && t.MemberIds.Contains(connection.AccountId)).ToList();
                foreach (var group in groups)
                {
                    result.AddAddress(new GroupAddressMessage(group.Id, group.Name));
                }
            }
            foreach (var group in groups)
            {
                PushGroupTable(group, new[] { connection.AccountId });
            }
            foreach (var waiting in kept ?? new List<Message>())
            {
                Push(connection.AccountId, waiting);
            }
            return result;
        }

        /// <summary>
        /// Accounts whose name or nick name holds the keyword, case ignored; not the asking one.
        /// </summary>
        private Message FindUserAddresses(ServerConnection connection, Message message)
        {
            var keyword = FindUserAddressesRequest.Convert(message).Keyword ?? string.Empty;
            var result = new FindUserAddressesResult();
            foreach (var account in _server.Seed.Accounts.Where(a => a.Id != connection.AccountId
                && (Contains(a.Name, keyword) || Contains(a.NickName, keyword))))
            {
                lock (_locker)
                {
                    result.AddAddress(ToUserAddress(connection.AccountId, account));
                }
            }
            return result;
        }

        private Message GetUserAddressDetail(ServerConnection connection, Message message)
        {
            var account = _server.Seed.Accounts.FirstOrDefault(a => a.Id == GetUserAddressDetailRequest.Convert(message).AddressId);
            if (account == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Unknown user");
            }
            string remark;
            lock (_locker)
            {
                _remarks.TryGetValue(RemarkKey(connection.AccountId, account.Id), out remark);
            }
            return new GetUserAddressDetailResult(account.Id, account.Name, string.Empty, string.Empty, account.Phone ?? string.Empty,
                account.Email ?? string.Empty, account.SmallAvatar ?? new byte[0], account.AvatarToken ?? string.Empty, false,
                account.NickName ?? string.Empty, account.Gender, account.Region ?? string.Empty, account.Hospital ?? string.Empty,
                account.Department ?? string.Empty, remark ?? string.Empty);
        }

        /// <summary>
        /// A request to be friends waits for the target's answer; when the target asked first,
        /// the asker is told that request's id instead. A request to join a group goes to its
        /// master.
        /// </summary>
        private Message Apply(ServerConnection connection, Message message)
        {
            var request = ApplyFriendRequest.Convert(message);
            string pushTo;
            lock (_locker)
            {
                if (request.Type == ApplyType.Friend)
                {
                    if (_server.Seed.Accounts.All(a => a.Id != request.TargetId))
                    {
                        return new ErrorResult(CloudServer.ErrorCode, "Unknown user");
                    }
                    var byOther = _applies.Values.FirstOrDefault(a => a.Type == ApplyType.Friend && a.SenderId == request.TargetId && a.TargetId == request.SenderId);
                    if (byOther != null)
                    {
                        return new FriendApplyByOtherExistResult(byOther.Id);
                    }
                    pushTo = request.TargetId;
                }
                else
                {
                    ChatTable group;
                    if (!_tables.TryGetValue(request.TargetId, out group) || !group.IsGroup)
                    {
                        return new ErrorResult(CloudServer.ErrorCode, "Unknown group");
                    }
                    pushTo = group.MasterId;
                }
                _applies[request.Id] = request;
            }
            PushOrKeep(pushTo, request.Type == ApplyType.Friend
                ? new ApplyFriendNotification(request.Id, request.SenderId, request.TargetId, request.Message)
                : (Message)new ApplyJoinGroupNotification(request.Id, request.SenderId, request.TargetId, request.Message));
            return CCR.OK;
        }

        /// <summary>
        /// Accepting makes both accounts friends, and both are told, or lets the asker into the
        /// group; only the one asked may answer.
        /// </summary>
        private Message AnswerApply(ServerConnection connection, Message message)
        {
            var answer = ApplyFriendResult.Convert(message);
            ApplyFriendRequest apply;
            ChatTable group = null;
            lock (_locker)
            {
                if (!_applies.TryGetValue(answer.ApplyId, out apply))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Unknown apply");
                }
                if (apply.Type == ApplyType.JoinGroup)
                {
                    group = _tables[apply.TargetId];
                }
                var answerer = group == null ? apply.TargetId : group.MasterId;
                if (answerer != connection.AccountId)
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not asked");
                }
                _applies.Remove(answer.ApplyId);
                if (answer.Status == ApplyResultStatus.Accept)
                {
                    if (group == null)
                    {
                        _friends.Add(FriendKey(apply.SenderId, apply.TargetId));
                    }
                    else if (!group.MemberIds.Contains(apply.SenderId))
                    {
                        group.MemberIds.Add(apply.SenderId);
                    }
                }
            }
            if (answer.Status == ApplyResultStatus.Accept)
            {
                if (group == null)
                {
                    Push(apply.SenderId, new BeFriendsNotification(apply.TargetId));
                    Push(apply.TargetId, new BeFriendsNotification(apply.SenderId));
                }
                else
                {
                    Push(apply.SenderId, new JoinGroupNotification(group.Id, group.Name));
                    PushGroupTable(group, new[] { apply.SenderId });
                }
            }
            return CCR.OK;
        }

        /// <summary>
        /// Those of the given accounts the account asked to be friends and that did not answer yet.
        /// </summary>
        private Message GetApplyForms(ServerConnection connection, Message message)
        {
            var request = GetApplyFormsRequest.Convert(message);
            lock (_locker)
            {
                return new GetApplyFormsResult(request.ContactIds.Where(id => _applies.Values.Any(a => a.Type == ApplyType.Friend
                    && a.SenderId == request.AccountId && a.TargetId == id)).ToList());
            }
        }

        /// <summary>
        /// The two are no longer friends, and their chat table goes; the other one is told.
        /// </summary>
        private Message DeleteFriend(ServerConnection connection, Message message)
        {
            var friendId = DeleteFriendRequest.Convert(message).FriendId;
            ChatTable table;
            lock (_locker)
            {
                if (!IsFriend(connection.AccountId, friendId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not a friend");
                }
                _friends.Remove(FriendKey(connection.AccountId, friendId));
                table = FindOneToOneTable(connection.AccountId, friendId);
                if (table != null)
                {
                    _tables.Remove(table.Id);
                }
            }
            Push(friendId, new DeleteFriendNotification(connection.AccountId));
            return new DeleteFriendResult(table?.Id ?? string.Empty);
        }

        private Message AddRemark(ServerConnection connection, Message message)
        {
            var request = AddRemarkInfoRequest.Convert(message);
            lock (_locker)
            {
                if (!IsFriend(connection.AccountId, request.TargetUserId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not a friend");
                }
                _remarks[RemarkKey(connection.AccountId, request.TargetUserId)] = request.RemarkName;
            }
            return new AddRemarkInfoResult(request.TargetUserId);
        }

        /// <summary>
        /// The creator and the given friends make the group, whose chat table has the group's id;
        /// a name the creator already gave a group is refused.
        /// </summary>
        private Message CreateGroup(ServerConnection connection, Message message)
        {
            var request = CreateGroupRequest.Convert(message);
            ChatTable group;
            lock (_locker)
            {
                var notFriends = request.MemberIds.Where(m => m != connection.AccountId && !IsFriend(connection.AccountId, m)).ToList();
                if (notFriends.Any())
                {
                    return new UsersIsNotFriendsResult(notFriends);
                }
                if (_tables.Values.Any(t => t.IsGroup && t.MasterId == connection.AccountId && t.Name == request.Name))
                {
                    return new DuplicatedGroupNameResult();
                }
                group = new ChatTable(Guid.NewGuid().ToString("N"), request.Name, connection.AccountId, true,
                    new[] { connection.AccountId }.Concat(request.MemberIds).Distinct());
                _tables[group.Id] = group;
            }
            PushGroupTable(group, group.MemberIds);
            foreach (var memberId in group.MemberIds.Where(m => m != connection.AccountId))
            {
                Push(memberId, new GroupCreatedNotification(group.Id));
            }
            return new CreateGroupResult(group.Id);
        }

        private Message GetGroupAddress(ServerConnection connection, Message message)
        {
            var group = FindGroup(GetGroupAddressRequest.Convert(message).AddressId);
            return group == null ? (Message)new ErrorResult(CloudServer.ErrorCode, "Unknown group") : new GetGroupAddressResult(new GroupAddressMessage(group.Id, group.Name));
        }

        private Message GetGroupFullDetail(ServerConnection connection, Message message)
        {
            var group = FindGroup(GetGroupFullDetailRequest.Convert(message).AddressId);
            if (group == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Unknown group");
            }
            var master = FindAccount(group.MasterId);
            var result = new GetGroupFullDetailResult(group.Name, false,
                new GroupCreatorWithFullNameMessage(master.Id, master.Name, new byte[0], master.NickName ?? string.Empty, string.Empty, string.Empty),
                new GroupMasterWithFullNameMessage(master.Id, master.Name, new byte[0], master.NickName ?? string.Empty, string.Empty, string.Empty));
            lock (_locker)
            {
                foreach (var member in group.MemberIds.Select(FindAccount).Where(a => a != null))
                {
                    result.Add(new UserAddressWithFullNameMessage(member.Id, member.Name, new byte[0], member.NickName ?? string.Empty, string.Empty, string.Empty));
                }
            }
            return result;
        }

        /// <summary>
        /// Only the group's master changes its members, and adds only friends; every member gets
        /// the new table and the removed are told.
        /// </summary>
        private Message ChangeGroupMembers(ServerConnection connection, Message message)
        {
            var request = ChangeGroupMembersRequest.Convert(message);
            var group = FindGroup(request.GroupId);
            List<string> removed;
            lock (_locker)
            {
                if (group == null || group.MasterId != connection.AccountId)
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not the group's master");
                }
                var notFriends = request.AddMemberIds.Where(m => !IsFriend(connection.AccountId, m)).ToList();
                if (notFriends.Any())
                {
                    return new UsersIsNotFriendsResult(notFriends);
                }
                foreach (var added in request.AddMemberIds.Where(m => !group.MemberIds.Contains(m)))
                {
                    group.MemberIds.Add(added);
                }
                removed = request.RemoveMemberIds.Where(m => m != group.MasterId && group.MemberIds.Remove(m)).ToList();
            }
            PushGroupTable(group, group.MemberIds);
            foreach (var memberId in request.AddMemberIds)
            {
                Push(memberId, new GroupCreatedNotification(group.Id));
            }
            foreach (var memberId in removed)
            {
                Push(memberId, new ConversationMemberRemovedNotification(group.Id, memberId));
            }
            return CCR.OK;
        }

        /// <summary>
        /// A member leaves a group, its master can not; the members left are told.
        /// </summary>
        private Message ExitGroup(ServerConnection connection, Message message)
        {
            var group = FindGroup(ExitGroupRequest.Convert(message).GroupId);
            List<string> others;
            lock (_locker)
            {
                if (group == null || group.MasterId == connection.AccountId || !group.MemberIds.Remove(connection.AccountId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not a member");
                }
                others = group.MemberIds.ToList();
            }
            foreach (var memberId in others)
            {
                Push(memberId, new ConversationMemberRemovedNotification(group.Id, connection.AccountId));
            }
            return CCR.OK;
        }

        /// <summary>
        /// Only the group's master dismisses it; every member, the master too, is told.
        /// </summary>
        private Message DismissGroup(ServerConnection connection, Message message)
        {
            var group = FindGroup(DismissGroupRequest.Convert(message).GroupId);
            lock (_locker)
            {
                if (group == null || group.MasterId != connection.AccountId)
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not the group's master");
                }
                _tables.Remove(group.Id);
            }
            foreach (var memberId in group.MemberIds)
            {
                Push(memberId, new GroupDismissedNotification(group.Id));
            }
            return CCR.OK;
        }

        /// <summary>
        /// Two friends share one chat table, made when first asked for.
        /// </summary>
        private Message CreateChatTable(ServerConnection connection, Message message)
        {
            var memberIds = CreateChatTableRequest.Convert(message).MemberIds.Distinct().ToList();
            lock (_locker)
            {
                var other = memberIds.FirstOrDefault(m => m != connection.AccountId);
                if (memberIds.Count != 2 || !IsFriend(connection.AccountId, other))
                {
                    return new UsersIsNotFriendsResult(memberIds.Where(m => m != connection.AccountId));
                }
                var table = FindOneToOneTable(connection.AccountId, other);
                if (table == null)
                {
                    table = new ChatTable(Guid.NewGuid().ToString("N"), string.Empty, connection.AccountId, false, memberIds);
                    _tables[table.Id] = table;
                }
                return ToChatTableMessage(connection.AccountId, table);
            }
        }

        private Message GetChatTable(ServerConnection connection, Message message)
        {
            lock (_locker)
            {
                ChatTable table;
                if (!_tables.TryGetValue(GetChatTableRequest.Convert(message).ChatTableId, out table) || !table.MemberIds.Contains(connection.AccountId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Unknown chat table");
                }
                return ToChatTableMessage(connection.AccountId, table);
            }
        }

        private Message ValidateChatTables(ServerConnection connection, Message message)
        {
            lock (_locker)
            {
                var notAvailable = ValidationChatTablesRequest.Convert(message).ChatTableIds
                    .Where(id => !_tables.ContainsKey(id) || !_tables[id].MemberIds.Contains(connection.AccountId));
                return new ValidationChatTablesResult(notAvailable.ToList());
            }
        }

        /// <summary>
        /// A message to a chat table the sender belongs to reaches every other member's links. A
        /// terminal's live video ("LIVE:terminalId:name") or an exam record
        /// ("EXAMRECORD:recordId;...") the sender may open, shared in it, may then be opened by the
        /// other members too.
        /// </summary>
        private Message SendMessage(ServerConnection connection, Message message)
        {
            var request = SendMessageRequest.Convert(message);
            List<string> receivers;
            lock (_locker)
            {
                ChatTable table;
                if (!_tables.TryGetValue(request.ReceiverId, out table) || !table.MemberIds.Contains(connection.AccountId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Not in the chat table");
                }
                receivers = table.MemberIds.Where(m => m != connection.AccountId).ToList();
            }
            if (request.Content.StartsWith(LivePrefix))
            {
                var terminalId = request.Content.Substring(LivePrefix.Length).Split(':')[0];
                _server.Seed.Community.LiveTerminals.FirstOrDefault(t => t.Id == terminalId && t.IsOpenableBy(connection.AccountId))?.ShareWith(receivers);
            }
            if (request.Content.StartsWith(ExamRecordPrefix))
            {
                var recordId = request.Content.Substring(ExamRecordPrefix.Length).Split(';')[0];
                _server.Seed.ExamRecords.FirstOrDefault(r => r.Id == recordId && r.IsOpenableBy(connection.AccountId))?.ShareWith(receivers);
            }
            var time = DateTime.UtcNow;
            foreach (var receiver in receivers)
            {
                PushOrKeep(receiver, new ReceiveMessageNotification(request.MessageId, time, connection.AccountId, request.ReceiverId, request.Content));
            }
            return new SendMessageResult(request.MessageId, time);
        }

        /// <summary>
        /// A talk in a chat table between its two members; each side gets the addresses it pushes
        /// its video to and pulls the other's from.
        /// </summary>
        private Message StartLiveTalking(ServerConnection connection, Message message)
        {
            var request = StartLiveTalkingRequest.Convert(message).LiveTalkingMessage;
            var url = $"rtmp://127.0.0.1:{_server.Port}/talk/{request.ChatTableId}";
            var talk = new LiveTalkingMessage(request.ChatTableId, request.SenderId, request.TargetId, request.LiveTalkingMode,
                $"{url}/{request.SenderId}", $"{url}/{request.SenderId}", $"{url}/{request.TargetId}", $"{url}/{request.TargetId}");
            lock (_locker)
            {
                ChatTable table;
                if (!_tables.TryGetValue(request.ChatTableId, out table) || !table.MemberIds.Contains(connection.AccountId)
                    || !table.MemberIds.Contains(request.TargetId) || _talks.ContainsKey(request.ChatTableId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "Can not talk");
                }
                _talks[request.ChatTableId] = talk;
            }
            Push(request.TargetId, new StartLiveTalkingNotification(talk, Guid.NewGuid().ToString("N")));
            return CCR.OK;
        }

        private Message AcceptLiveTalking(ServerConnection connection, Message message)
        {
            var talk = FindTalk(AcceptLiveTalkingRequest.Convert(message).ChatTableId, connection.AccountId);
            if (talk == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "No talk");
            }
            Push(talk.SenderId, new AcceptLiveTalkingNotification(talk));
            return CCR.OK;
        }

        /// <summary>
        /// The talks' heartbeats come to this same host over a link of their own.
        /// </summary>
        private Message GetLiveTalkingServerUrl(ServerConnection connection, Message message)
        {
            return new GetLiveTalkingServerUrlResult($"127.0.0.1:{_server.Port}");
        }

        /// <summary>
        /// A side of a talk that goes on tells so; a talk that ended is not found.
        /// </summary>
        private Message LiveTalkingHeartRate(ServerConnection connection, Message message)
        {
            var request = LiveTalkingHeartRateRequest.Convert(message);
            return FindTalk(request.ChatTableId, request.AccountId) == null ? (Message)new ErrorResult(CloudServer.ErrorCode, "No talk") : CCR.OK;
        }

        private Message RejectLiveTalking(ServerConnection connection, Message message)
        {
            return EndTalk(connection.AccountId, RejectLiveTalkingRequest.Convert(message).ChatTableId);
        }

        private Message CancelLiveTalking(ServerConnection connection, Message message)
        {
            return EndTalk(connection.AccountId, CancelLiveTalkingRequest.Convert(message).ChatTableId);
        }

        /// <summary>
        /// Either side ends a talk; the other side is told.
        /// </summary>
        private Message EndTalk(string accountId, string chatTableId)
        {
            var talk = FindTalk(chatTableId, accountId);
            if (talk == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "No talk");
            }
            lock (_locker)
            {
                _talks.Remove(chatTableId);
            }
            Push(talk.SenderId == accountId ? talk.TargetId : talk.SenderId, new CancelLiveTalkingNotification(chatTableId, accountId));
            return CCR.OK;
        }

        private LiveTalkingMessage FindTalk(string chatTableId, string accountId)
        {
            lock (_locker)
            {
                LiveTalkingMessage talk;
                return _talks.TryGetValue(chatTableId, out talk) && (talk.SenderId == accountId || talk.TargetId == accountId) ? talk : null;
            }
        }

        private void Push(string accountId, Message message)
        {
            foreach (var connection in _server.Connections.Where(c => c.AccountId == accountId))
            {
                try
                {
                    connection.Push(message);
                }
                catch (Exception e)
                {
                    Logger.WriteLineWarn($"CloudServer can not push {message.Tag} to {accountId}: {e.Message}");
                }
            }
        }

        /// <summary>
        /// An account that is not logged in gets the message when its client next loads its
        /// contacts (GetAddresses).
        /// </summary>
        private void PushOrKeep(string accountId, Message message)
        {
            lock (_locker)
            {
                if (_server.Connections.All(c => c.AccountId != accountId))
                {
                    List<Message> kept;
                    if (!_kept.TryGetValue(accountId, out kept))
                    {
                        _kept[accountId] = kept = new List<Message>();
                    }
                    kept.Add(message);
                    return;
                }
            }
            Push(accountId, message);
        }

        /// <summary>
        /// The group's chat table, with its members, to the given members' clients.
        /// </summary>
        private void PushGroupTable(ChatTable group, IEnumerable<string> memberIds)
        {
            ChatTableMessage table;
            lock (_locker)
            {
                table = ToChatTableMessage(group.MasterId, group);
            }
            foreach (var memberId in memberIds)
            {
                Push(memberId, table);
            }
        }

        private ChatTable FindOneToOneTable(string accountId, string otherId)
        {
            return _tables.Values.FirstOrDefault(t => !t.IsGroup && t.MemberIds.Contains(accountId) && t.MemberIds.Contains(otherId));
        }

        private ChatTable FindGroup(string groupId)
        {
            lock (_locker)
            {
                ChatTable group;
                return _tables.TryGetValue(groupId, out group) && group.IsGroup ? group : null;
            }
        }

        private SeedAccount FindAccount(string accountId)
        {
            return _server.Seed.Accounts.FirstOrDefault(a => a.Id == accountId);
        }

        /// <summary>
        /// A one-to-one table is named after the other member, as the asking account calls them.
        /// </summary>
        private ChatTableMessage ToChatTableMessage(string accountId, ChatTable table)
        {
            var members = table.MemberIds.Select(FindAccount).Where(a => a != null)
                               .Select(a => new ChatMemberMessage(a.Id, a.Name, a.NickName ?? string.Empty, a.SmallAvatar ?? new byte[0])).ToList();
            var name = table.IsGroup ? table.Name : DisplayName(accountId, FindAccount(table.MemberIds.First(m => m != accountId)));
            return new ChatTableMessage(table.Id, name, table.MasterId, table.IsGroup, members, false);
        }

        private UserAddressMessage ToUserAddress(string accountId, SeedAccount account)
        {
            string remark;
            _remarks.TryGetValue(RemarkKey(accountId, account.Id), out remark);
            return new UserAddressMessage(account.Id, account.Name, account.SmallAvatar ?? new byte[0], account.NickName ?? string.Empty,
                remark ?? string.Empty, account.Hospital ?? string.Empty, account.Phone ?? string.Empty, account.Region ?? string.Empty);
        }

        private string DisplayName(string accountId, SeedAccount account)
        {
            string remark;
            if (_remarks.TryGetValue(RemarkKey(accountId, account.Id), out remark) && !string.IsNullOrEmpty(remark))
            {
                return remark;
            }
            return string.IsNullOrEmpty(account.NickName) ? account.Name : account.NickName;
        }

        private bool IsFriend(string accountId, string otherId)
        {
            return accountId != null && otherId != null && _friends.Contains(FriendKey(accountId, otherId));
        }

        private static bool Contains(string text, string keyword)
        {
            return !string.IsNullOrEmpty(text) && text.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string FriendKey(string first, string second)
        {
            return string.CompareOrdinal(first, second) < 0 ? $"{first}|{second}" : $"{second}|{first}";
        }

        private static string RemarkKey(string ownerId, string targetId)
        {
            return $"{ownerId}>{targetId}";
        }
    }
}
