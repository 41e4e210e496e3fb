using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The contacts (friends) of the signed-in account.
    /// </summary>
    public interface IContactsManager : IClientManager, ILoadDataBeforeShowMainPageManager, ICacheManager
    {
        event EventHandler<CollectionChangedArgs<LocalUserAddress>> AddressCollectionChanged;

        event EventHandler<IEnumerable<IChangedContactInfo>> ContactInfoUpdated;

        /// <summary>
        /// The argument is the id of the friend who deleted this account.
        /// </summary>
        event EventHandler<string> DeleteFriendReceived;

        IEnumerable<LocalUserAddress> ContactsAddresses { get; }

        void LoadDataAfterShowMainPage();

        UserDetail GetUserDetail(string userId);

        Task<UserDetail> GetUserDetailAsync(string userId);

        Task<bool> SetContactRemarkName(string contactId, string remarkName);

        Task<bool> DeleteContactAsync(string contactId);

        LocalChatTable GetChatTablebyfriendId(string friendId);

        void RemoveFriendRelatedChat(string contactId);

        Task<IEnumerable<ContactInfo>> GetUsersByPhonesAsync(IEnumerable<ContactInfo> contacts);

        /// <summary>
        /// The ids, among contactIds, of the users this account has already asked to be friends.
        /// </summary>
        Task<IEnumerable<string>> GetApplyForms(string accountId, IEnumerable<string> contactIds);

        /// <summary>
        /// The users whose name matches the keyword; empty when the search fails.
        /// </summary>
        Task<IEnumerable<LocalUserAddress>> SearchUserAddressAsync(string keyword);

        Task<ApplyResultInfo> ApplyContactAsync(string userId, string description = "");

        Task<bool> AcceptBeFriendAsync(LocalApplyFriendInfo applyFriendInfo);
    }
}
