using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The account's chat groups: finding, joining, creating and leaving them, and the server's
    /// notices about them.
    /// </summary>
    public interface ICommunity : IFeature, IDisposable
    {
        event EventHandler<IList<LocalGroupAddress>> GroupsLoaded;

        event EventHandler<ApplyJoinInGroupEventArgs> ApplyJoinInGroupReceived;

        event EventHandler<GroupMemberRemovedArgs> GroupMemberRemoved;

        event EventHandler<LocalGroupAddress> JoinGroupAllowed;

        event EventHandler<LocalGroupAddress> GroupCreated;

        event EventHandler<string> GroupDismissed;

        /// <summary>
        /// The account's contacts, from the same load as GroupsLoaded.
        /// </summary>
        event EventHandler<IList<LocalUserAddress>> ContactsLoaded;

        event EventHandler<IChangedContactInfo> ContactInfoChanged;

        event EventHandler<LocalUserAddress> FriendAdded;

        /// <summary>
        /// The argument is the id of the friend who deleted this account.
        /// </summary>
        event EventHandler<string> FriendDeleted;

        event EventHandler<ApplyBeFriendEventArgs> ApplyBeFriendReceived;

        Task LoadGroupsAsync();

        Task<IEnumerable<LocalGroupAddress>> SearchGroupAddress(string keyword);

        Task<IEnumerable<LocalUserAddress>> SearchUserAddress(string keyword);

        Task<AcceptApplyEnum> AcceptJoinIntoGroupAsync(string applyId);

        Task<GroupDetail> GetGroupDetailAsync(string groupId);

        Task<ApplyResultInfo> ApplyAsync(ApplyType applyType, string targetId, string description);

        Task<CreateGroupOutcome> CreateGroupAsync(string groupName, string[] memberIds);

        Task<bool> ExitFromGroupAsync(string groupId);

        Task<bool> DismissGroupAsync(string groupId);

        Task<ChangeGroupMemberStatus> ChangeGroupMembersAsync(string groupId, IEnumerable<string> addedMemberIds, IEnumerable<string> removedMemberIds);

        /// <summary>
        /// Null when the server does not answer with the user.
        /// </summary>
        Task<UserDetail> GetUserDetailAsync(string userId);

        Task<bool> SetRemarkNameAsync(string contactId, string remarkName);

        Task<bool> DeleteFriendAsync(string friendId);

        /// <summary>
        /// The entries whose phones belong to a cloud user, with that user.
        /// </summary>
        Task<IEnumerable<ContactInfo>> GetUsersByPhonesAsync(IEnumerable<ContactInfo> contacts);

        Task<IEnumerable<string>> GetApplyFormsAsync(string accountId, IEnumerable<string> contactIds);

        Task<AcceptApplyEnum> AcceptBeFriendAsync(string applyId);
    }
}
