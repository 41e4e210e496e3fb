/*
 * Keeps a NotificationList of the account's contacts. It is seeded from local storage at start-up
 * and then updated from the community client's events: the loaded list, info changes, friends
 * added and friends deleted. Every change is written to LocalDataManager, so the next session
 * starts from it. Adds and removes reach the base class through the list's callback, while edits
 * to a contact's fields are announced through ContactInfoUpdated. Server calls are wrapped so that
 * a failure is logged and returns false, null or an empty list. LoadDataBeforeShowMainPage runs
 * before LoadDataAfterShowMainPage, and OnDisposeManagedResource unhooks the handlers the
 * constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// Mirrors the contacts of the signed-in account between the community's notices, the
    /// in-memory list and LocalDataManager, and keeps the requests to be friends it received.
    /// </summary>
    public class ContactsManager : AddressManagerBase<LocalUserAddress>, IContactsManager
    {
        /// <summary>
        /// Contacts must be added and removed only through this list so the base class hears of it.
        /// Changing a contact's fields does not go through the callback.
        /// </summary>
        private readonly NotificationList<LocalUserAddress> _contacts;

        public IEnumerable<LocalUserAddress> ContactsAddresses => _contacts;

        public event EventHandler<IEnumerable<IChangedContactInfo>> ContactInfoUpdated;

        public event EventHandler<string> DeleteFriendReceived;

        public ContactsManager()
        {
            _contacts = new NotificationList<LocalUserAddress>(OnCollectionChangedCallback);
            // Every handler attached here is detached in OnDisposeManagedResource, so the two
            // lists must be kept in step.
            MiviVelClientManager.Community.ContactsLoaded += OnContactsLoaded;
            MiviVelClientManager.Community.ContactInfoChanged += OnContactInfoChanged;
            MiviVelClientManager.Community.FriendAdded += OnFriendAdded;
            MiviVelClientManager.Community.FriendDeleted += OnFriendDeleted;
            MiviVelClientManager.Community.ApplyBeFriendReceived += OnApplyBeFriendReceived;
        }

        private void OnCollectionChangedCallback(object sender, CollectionChangedArgs<LocalUserAddress> e)
        {
            // Passes each batch of added and removed contacts on to the base class.
            OnAddressCollectionChanged(e.AddedItems, e.RemovedItems);
        }

        /// <summary>
        /// The contacts stored by the last session show until the server's list arrives.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            var storedContacts = LocalDataManager.GetAll<LocalUserAddress>().ToList();
            using (_contacts.LockOnCollectionChanged())
            {
                // Ids already in the list are skipped, so a second call, or a call after the
                // server's list has arrived, adds no duplicates.
                foreach (var contact in storedContacts.Where(c => _contacts.All(m => m.Id != c.Id)))
                {
                    _contacts.Add(contact);
                }
            }
        }

        /// <summary>
        /// Loads the groups and contacts of the server, once LoadDataBeforeShowMainPage has opened
        /// the local data they are stored in, and brings each contact's name, remark and avatar up
        /// to date with the server.
        /// </summary>
        public async void LoadDataAfterShowMainPage()
        {
            // As an async void method it cannot be awaited by the caller. The groups load first,
            // then the details are fetched one contact at a time.
            await MiviVelClientManager.Community.LoadGroupsAsync();
            // Iterates over a snapshot, because events and the detail calls can change _contacts
            // during the awaits.
            foreach (var contact in _contacts.ToList())
            {
                await GetUserDetailAsync(contact.Id);
            }
        }

        /// <summary>
        /// The server's list is authoritative: contacts it lacks are dropped, new ones stored.
        /// </summary>
        private void OnContactsLoaded(object sender, IList<LocalUserAddress> contacts)
        {
            using (_contacts.LockOnCollectionChanged())
            {
                // Example: with A and B held locally and B and C on the server, C is added and
                // stored, and A is removed from both the list and storage.
                var added = contacts.Where(c => _contacts.All(m => m.Id != c.Id)).ToList();
                _contacts.AddRange(added);
                // Only the new contacts are stored; contacts already held keep their local fields
                // and are not refreshed from this list.
                LocalDataManager.StoreMany(added);
                var removed = _contacts.Where(m => contacts.All(c => c.Id != m.Id)).ToList();
                // RemoveContact also deletes each dropped contact from storage.
                removed.ForEach(RemoveContact);
            }
        }

        private void OnContactInfoChanged(object sender, IChangedContactInfo e)
        {
            var contact = _contacts.FirstOrDefault(c => c.Id == e.ContactId);
            if (contact != null)
            {
                // A change kind not listed here alters no field, but the contact is still stored
                // and the event still fires.
                switch (e)
                {
                    case ChangedContactDisplayName displayName:
                        contact.NickName = displayName.DisplayName;
                        break;
                    case ChangedContactRemarkName remarkName:
                        contact.RemarkName = remarkName.RemarkName;
                        break;
                    case ChangedContactFullName fullName:
                        contact.FullName = fullName.FullName;
                        break;
                    case ChangedContactAvatar avatar:
                        contact.SmallAvatar = avatar.SmallAvatar;
                        break;
                }
                LocalDataManager.Store(contact);
            }
            // Fires even when the contact is not in the list, so listeners also see changes for
            // people who are not contacts.
            ContactInfoUpdated?.Invoke(this, new[] { e });
        }

        private void OnFriendAdded(object sender, LocalUserAddress e)
        {
            // A friend whose id is already held is ignored, so repeated notices add nothing.
            if (_contacts.All(c => c.Id != e.Id))
            {
                _contacts.Add(e);
                LocalDataManager.Store(e);
            }
        }

        private void OnFriendDeleted(object sender, string friendId)
        {
            var contact = _contacts.FirstOrDefault(c => c.Id == friendId);
            if (contact != null)
            {
                RemoveContact(contact);
            }
            // Fires whether or not the friend was in the list.
            DeleteFriendReceived?.Invoke(this, friendId);
        }

        private void OnApplyBeFriendReceived(object sender, ApplyBeFriendEventArgs e)
        {
            // Only stored, with no event. CreateTime is the local time of receipt, and the status
            // stays Unhandle until AcceptBeFriendAsync marks it Accept.
            LocalDataManager.Store(new LocalApplyFriendInfo
            {
                Id = e.AppllyId,
                SenderId = e.SenderId,
                SenderName = e.SenderName,
                SmallAvatar = e.SenderSmallAvatar,
                RequestMessage = e.ApplyMessage,
                CreateTime = DateTime.Now,
                ApplyStatus = ApplyStatus.Unhandle
            });
        }

        public UserDetail GetUserDetail(string userId)
        {
            // Blocks the calling thread until the asynchronous call finishes, and like that call
            // returns null on failure.
            return GetUserDetailAsync(userId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Null when the server does not answer. A contact's stored copy takes the fresh details.
        /// </summary>
        public async Task<UserDetail> GetUserDetailAsync(string userId)
        {
            try
            {
                var userDetail = await MiviVelClientManager.Community.GetUserDetailAsync(userId);
                var contact = _contacts.FirstOrDefault(c => c.Id == userId);
                // Deleted users and people who are not contacts come back unchanged, and the list
                // is left alone.
                if (userDetail != null && contact != null && !userDetail.IsDeleted)
                {
                    var changes = new List<IChangedContactInfo>();
                    var fresh = userDetail.LocalUserAddress;
                    if (fresh.NickName != contact.NickName)
                    {
                        contact.NickName = fresh.NickName;
                        changes.Add(new ChangedContactDisplayName(userId, fresh.NickName));
                    }
                    if (fresh.RemarkName != contact.RemarkName)
                    {
                        contact.RemarkName = fresh.RemarkName;
                        changes.Add(new ChangedContactRemarkName(userId, fresh.RemarkName));
                    }
                    if (fresh.FullName != contact.FullName)
                    {
                        contact.FullName = fresh.FullName;
                        changes.Add(new ChangedContactFullName(userId, fresh.FullName));
                    }
                    // Avatars are compared element by element. A null fresh avatar never clears
                    // the one held.
                    if (fresh.SmallAvatar != null && (contact.SmallAvatar == null || !fresh.SmallAvatar.SequenceEqual(contact.SmallAvatar)))
                    {
                        contact.SmallAvatar = fresh.SmallAvatar;
                        changes.Add(new ChangedContactAvatar(userId, fresh.SmallAvatar));
                    }
                    // Only when something differed is the contact stored and one event raised
                    // carrying every change.
                    if (changes.Any())
                    {
                        LocalDataManager.Store(contact);
                        ContactInfoUpdated?.Invoke(this, changes);
                    }
                }
                return userDetail;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get user detail {userId} error:{e}");
            }
            return null;
        }

        public async Task<bool> SetContactRemarkName(string contactId, string remarkName)
        {
            try
            {
                if (await MiviVelClientManager.Community.SetRemarkNameAsync(contactId, remarkName))
                {
                    var contact = _contacts.FirstOrDefault(c => c.Id == contactId);
                    if (contact != null)
                    {
                        contact.RemarkName = remarkName;
                        LocalDataManager.Store(contact);
                    }
                    // Fires even when the contact is not in the list, since the server has
                    // accepted the remark.
                    ContactInfoUpdated?.Invoke(this, new[] { new ChangedContactRemarkName(contactId, remarkName) });
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Set remark name of {contactId} error:{e}");
            }
            return false;
        }

        public async Task<bool> DeleteContactAsync(string contactId)
        {
            try
            {
                if (await MiviVelClientManager.Community.DeleteFriendAsync(contactId))
                {
                    // The chat goes first, found through the friend's membership rows, and only
                    // then the contact.
                    RemoveFriendRelatedChat(contactId);
                    var contact = _contacts.FirstOrDefault(c => c.Id == contactId);
                    if (contact != null)
                    {
                        RemoveContact(contact);
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Delete contact {contactId} error:{e}");
            }
            return false;
        }

        /// <summary>
        /// The one-to-one chat table with the friend, with its members, or null.
        /// </summary>
        public LocalChatTable GetChatTablebyfriendId(string friendId)
        {
            var messageManager = AppManager.Instance.GetManager<IMessageManager>();
            // Collects the tables in which the friend is a current member. Group and course tables
            // are skipped below, and the first remaining table wins.
            var tableIds = LocalDataManager.GetMany<LocalTableMember>(m => m.MemberId == friendId && !m.IsRemoved)
                                           .Select(m => m.TableId)
                                           .Distinct()
                                           .ToList();
            foreach (var tableId in tableIds)
            {
                var chatTable = LocalDataManager.Get<LocalChatTable>(tableId);
                if (chatTable != null && !chatTable.IsGroup && !chatTable.IsCourse)
                {
                    // Members are loaded from storage each time, so the table returned carries its
                    // current member list.
                    chatTable.TableMembers = messageManager.GetMemebersById(tableId);
                    return chatTable;
                }
            }
            return null;
        }

        public void RemoveFriendRelatedChat(string contactId)
        {
            var chatTable = GetChatTablebyfriendId(contactId);
            if (chatTable != null)
            {
                AppManager.Instance.GetManager<IMessageManager>().RemoveChatTable(chatTable.Id);
            }
        }

        public async Task<IEnumerable<ContactInfo>> GetUsersByPhonesAsync(IEnumerable<ContactInfo> contacts)
        {
            try
            {
                return await MiviVelClientManager.Community.GetUsersByPhonesAsync(contacts);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get users by phones error:{e}");
            }
            return new List<ContactInfo>();
        }

        public async Task<IEnumerable<string>> GetApplyForms(string accountId, IEnumerable<string> contactIds)
        {
            try
            {
                return await MiviVelClientManager.Community.GetApplyFormsAsync(accountId, contactIds);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get apply forms error:{e}");
            }
            return new List<string>();
        }

        public async Task<IEnumerable<LocalUserAddress>> SearchUserAddressAsync(string keyword)
        {
            try
            {
                return await MiviVelClientManager.Community.SearchUserAddress(keyword);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Search user address {keyword} error:{e}");
            }
            return new List<LocalUserAddress>();
        }

        public async Task<ApplyResultInfo> ApplyContactAsync(string userId, string description = "")
        {
            try
            {
                return await MiviVelClientManager.Community.ApplyAsync(ApplyType.Friend, userId, description);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Apply contact {userId} error:{e}");
            }
            // A thrown call becomes a Fail result with an empty id.
            return new ApplyResultInfo(string.Empty, ApplyResult.Fail);
        }

        /// <summary>
        /// The new friend itself arrives through the community's FriendAdded notice.
        /// </summary>
        public async Task<bool> AcceptBeFriendAsync(LocalApplyFriendInfo applyFriendInfo)
        {
            try
            {
                var result = await MiviVelClientManager.Community.AcceptBeFriendAsync(applyFriendInfo.Id);
                var storedApply = LocalDataManager.Get<LocalApplyFriendInfo>(applyFriendInfo.Id);
                // Every result other than Fail marks the stored application accepted, but only
                // Success returns true; any other non-Fail result is marked yet reports false.
                if (storedApply != null && result != AcceptApplyEnum.Fail)
                {
                    storedApply.ApplyStatus = ApplyStatus.Accept;
                    LocalDataManager.Store(storedApply);
                }
                return result == AcceptApplyEnum.Success;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Accept be friend {applyFriendInfo.Id} error:{e}");
            }
            return false;
        }

        private void RemoveContact(LocalUserAddress contact)
        {
            _contacts.Remove(contact);
            LocalDataManager.Delete(contact);
        }

        public void ClearCache()
        {
            // Clears memory only. The stored contacts remain for the next
            // LoadDataBeforeShowMainPage.
            _contacts.Clear();
        }

        protected override void OnDisposeManagedResource()
        {
            MiviVelClientManager.Community.ContactsLoaded -= OnContactsLoaded;
            MiviVelClientManager.Community.ContactInfoChanged -= OnContactInfoChanged;
            MiviVelClientManager.Community.FriendAdded -= OnFriendAdded;
            MiviVelClientManager.Community.FriendDeleted -= OnFriendDeleted;
            MiviVelClientManager.Community.ApplyBeFriendReceived -= OnApplyBeFriendReceived;
        }
    }
}
