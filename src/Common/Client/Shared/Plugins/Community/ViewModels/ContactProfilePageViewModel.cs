/*
 * View model for a contact's profile page. The constructor looks up the id in the local contacts
 * list, which decides whether the friend commands or the apply-friend command are shown, and seeds
 * the fields from that entry. It then applies user detail, either passed in or fetched on a
 * background task and marshalled back to the main dispatcher. Later changes arrive through the
 * ContactsManager ContactInfoUpdated event, which is subscribed in the constructor and removed in
 * DoDispose. Most commands look the contact up again at click time instead of relying on the
 * cached entry.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class ContactProfilePageViewModel : ProfilePageBaseViewModel, IContactProfilePageViewModel
    {
        /// <summary>
        /// Fixed for the page's lifetime and used as the key for every lookup, server call and
        /// update filter.
        /// </summary>
        private readonly string _contactId;
        private readonly IContactsManager _contactsManager;
        private readonly IMessageManager _messageManager;
        private readonly IUIManager _uiManager;
        private readonly IPlatformManager _platformManager;
        /// <summary>
        /// Null when the id was not in the contacts list at construction. It is replaced by
        /// OnSetRemarkCommandExecute and by UpdateLocalUserDetail.
        /// </summary>
        private LocalUserAddress _contact;
        private string _remarkName;
        /// <summary>
        /// Kept unwrapped here. ContactAvatarViewModel.ActualName adds the parentheses when it is
        /// assigned.
        /// </summary>
        private string _actualName;
        
        public ButtonCommand ApplyFriendCommand { get;}
        public ContactAvatarViewModel ContactAvatarViewModel { get; }

        public KeyValueItemViewModel Phone { get; }

        public KeyValueItemViewModel Region { get; }

        public KeyValueItemViewModel Hospital { get; }

        /// <summary>
        /// The setter does not assign the field. UpdateRemarkName commits it only after the server
        /// accepts the change, so reading right after a set still returns the old value.
        /// </summary>
        public string RemarkName
        {
            get
            {
                return _remarkName;
            }
            set
            {
                if (_remarkName != value)
                {
                    UpdateRemarkName(value);
                }
            }
        }

        public bool IsFriend { get; private set; }
        public ButtonCommand SetRemarkCommand { get; }

        /// <summary>
        /// When userDetailFromServer is given, no fetch is made. hideSendButton is applied last, so
        /// it overrides the friend branch that makes Send visible.
        /// </summary>
        public ContactProfilePageViewModel(string id, string displayName, byte[] smallAvatar, bool hideSendButton = false, UserDetail userDetailFromServer = null)
        {
            SetRemarkCommand = new ButtonCommand(OnSetRemarkCommandExecute, "RemarkTitle");
            ApplyFriendCommand = new ButtonCommand(OnApplyFriend, "ApplyFriend") { IsVisible = true };
            _contactId = id;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _messageManager = AppManager.Instance.GetManager<IMessageManager>();
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // The manager keeps a reference to this instance through the handler until DoDispose
            // removes it.
            _contactsManager.ContactInfoUpdated += OnContactInfoUpdated;

            _contact = _contactsManager.ContactsAddresses.FirstOrDefault(m => m.Id == id);
            ContactAvatarViewModel = new ContactAvatarViewModel();
            Phone = new KeyValueItemViewModel("Phone", string.Empty);
            Region = new KeyValueItemViewModel("Region", string.Empty);
            Hospital = new KeyValueItemViewModel("Hospital", string.Empty);
            // Viewing your own profile hides Apply. For a non-friend this is the only thing that
            // hides it, because the friend branch below hides it anyway.
            if(AppManager.Instance.GetManager<ILocalDataManager>().AccountId == _contactId)
            {
                ApplyFriendCommand.IsVisible = false;
            }
            if (_contact != null)
            {
                SetRemarkCommand.IsVisible = true;
                SendMessageCommand.IsVisible = true;
                DeleteCommand.IsVisible = true;
                ClearChatMessagesCommand.IsVisible = true;
                ApplyFriendCommand.IsVisible = false;
                Phone.Value = _contact.Phone;
                Region.Value = GetResionDisplayName(_contact.Region);
                Hospital.Value = _contact.Hospital;
                _remarkName = _contact.RemarkName;
                IsFriend = true;
                // Picks the first non-blank name in the order FullName, NickName, Name. Name is
                // used even when it is blank.
                if (!string.IsNullOrWhiteSpace(_contact.FullName))
                {
                    _actualName = _contact.FullName;
                }
                else if (!string.IsNullOrWhiteSpace(_contact.NickName))
                {
                    _actualName = _contact.NickName;
                }
                else
                {
                    _actualName = _contact.Name;
                }
                // The actual name is shown only when a remark name exists, since otherwise nothing
                // distinguishes it from the display name.
                ContactAvatarViewModel.ActualNameVisible = !string.IsNullOrEmpty(_remarkName);
                ContactAvatarViewModel.ActualName = _actualName;
            }
            else
            {
                SendMessageCommand.IsVisible = false;
                DeleteCommand.IsVisible = false;
                ClearChatMessagesCommand.IsVisible = false;
                SetRemarkCommand.IsVisible = false;
                IsFriend = false;
            }

            ContactAvatarViewModel.DisplayName = displayName;
            ContactAvatarViewModel.SmallAvatar = smallAvatar;

            if (userDetailFromServer != null)
            {
                UpdateLocalUserDetail(userDetailFromServer);
            }
            else
            {
                // GetUserDetail is called synchronously off the UI thread. Its result is applied
                // through MainDispatcher.Invoke because UpdateLocalUserDetail changes bound
                // properties.
                Task.Run(() =>
                {
                    var userDetail = _contactsManager.GetUserDetail(id);
                    AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
                    {
                        UpdateLocalUserDetail(userDetail);
                    });
                });
            }
            if(hideSendButton)
            {
                SendMessageCommand.IsVisible = false;
            }
        }

        /// <summary>
        /// The event can be raised off the UI thread, so the whole batch is handled on the main
        /// dispatcher. Only three change kinds are acted on, each filtered by contact id, and any
        /// other kind is skipped.
        /// </summary>
        private void OnContactInfoUpdated(object sender, System.Collections.Generic.IEnumerable<IChangedContactInfo> e)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                foreach (var update in e)
                {
                    switch(update)
                    {
                        case ChangedContactDisplayName updateDisplayName:
                            if(_contactId == updateDisplayName.ContactId)
                            {
                                ContactAvatarViewModel.DisplayName = updateDisplayName.DisplayName;
                            }
                            break;
                        case ChangedContactRemarkName updateRemarkName:
                            if(_contactId == updateRemarkName.ContactId)
                            {
                                // Only the visibility follows the remark change. _remarkName and
                                // RemarkName keep their previous value.
                                ContactAvatarViewModel.ActualNameVisible = !string.IsNullOrEmpty(updateRemarkName.RemarkName);
                            }
                            break;
                        case ChangedContactFullName updateFullName:
                            if(_contactId == updateFullName.ContactId)
                            {
                                // A full-name change replaces _actualName even when the
                                // constructor chose NickName or Name.
                                _actualName = updateFullName.FullName;
                                ContactAvatarViewModel.ActualName = _actualName;
                            }
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Runs as async void, so the RemarkName setter returns before the server answers. IsBusy
        /// is true for the whole call. A false result shows a hint and leaves the old remark in
        /// place. An exception is only logged, and IsBusy is reset in finally either way.
        /// </summary>
        private async void UpdateRemarkName(string remarkName)
        {
            try
            {
                IsBusy = true;
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                var result = await _contactsManager.SetContactRemarkName(_contactId, remarkName);
                if (result)
                {
                    // The value is committed only here. The notification that follows lets
                    // bindings that showed the attempted text resync with the stored value.
                    _remarkName = remarkName;
                    ContactAvatarViewModel.ActualNameVisible = !string.IsNullOrEmpty(_remarkName);
                    OnPropertyChanged(() => RemarkName);
                }
                else
                {
                    uiManager.ShowHintMessage("AlterRemarkFailed");
                }

            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ContactProfilePageViewModel -UpdateRemarkName -error  : {e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnSetRemarkCommandExecute(object obj)
        {
            // Re-read so the remark page starts from the latest remark name; does nothing if the
            // contact is no longer in the list.
            _contact = _contactsManager.ContactsAddresses.FirstOrDefault(m => m.Id == _contactId);
            if (_contact == null)
            {
                return;
            }
            // GetNickOrUserName reads _contact, which the check above guarantees is non-null.
            _uiManager.ShowPageAsync<ISetRemarkPageViewModel>(new SetRemarkPageViewModel(_contact.Id, _contact.RemarkName, GetNickOrUserName()));
          
        }

        /// <summary>
        /// Returns NickName when it is non-blank, else Name, taken from a fresh lookup. The cached
        /// remark name is returned only when the contact is no longer in the list.
        /// </summary>
        private string GetNickOrUserName()
        {
            string remarkName = _contact.RemarkName;
            var contact = _contactsManager.ContactsAddresses.FirstOrDefault(m => m.Id == _contactId);
            if (contact != null)
            {
                remarkName = string.IsNullOrWhiteSpace(contact.NickName) ? contact.Name : contact.NickName;

            }
            return remarkName;
        }

        /// <summary>
        /// A null detail is ignored. The server's address replaces _contact even for non-friends,
        /// but command visibility and IsFriend are left unchanged.
        /// </summary>
        private void UpdateLocalUserDetail(UserDetail userDetail)
        {
            if (userDetail != null)
            {
                _contact = userDetail.LocalUserAddress;
                // This only enables Send, and only if it is already visible. A deleted user leaves
                // IsEnabled as it was.
                if (!userDetail.IsDeleted && SendMessageCommand.IsVisible)
                {
                    SendMessageCommand.IsEnabled = true;
                }
                var local = userDetail.LocalUserAddress;
                Phone.Value = local.Phone;
                Region.Value = GetResionDisplayName(local.Region);
                Hospital.Value = local.Hospital;
                _remarkName = local.RemarkName;
                ContactAvatarViewModel.ActualNameVisible = !string.IsNullOrEmpty(_remarkName);
                // An empty avatar array falls back to the default user avatar.
                if (local.SmallAvatar.Any())
                {
                    ContactAvatarViewModel.SmallAvatar = local.SmallAvatar;
                }
                else
                {
                    ContactAvatarViewModel.SmallAvatar = LoadImageHelper.LoadDefaultUserAvatar();
                }
                // This replaces the display name that was passed to the constructor.
                ContactAvatarViewModel.DisplayName = local.DisplayName;
                ContactAvatarViewModel.AvatarImageToken = local.AvatarImageToken;
            }
        }

        /// <summary>
        /// Turns a "country|province|city" id string into names. Strings without "|" or with a part
        /// count other than three come back unchanged. For a country named China the result is
        /// "country|province|city". For any other country the province is dropped, giving
        /// "country|city".
        /// </summary>
        private string GetResionDisplayName(string region)
        {
            if (!string.IsNullOrEmpty(region) && region.Contains("|"))
            {
                string[] countryProvinceCityIds = region.Split(new string[] { "|" }, StringSplitOptions.None);

                if (countryProvinceCityIds.Length == 3)
                {
                    var countryName = RegionHelper.GetCountryName(countryProvinceCityIds[0]);
                    // The country name is matched in both its Chinese and English forms.
                    if (countryName == "中国" || countryName == "China")
                    {
                        var provinceName = RegionHelper.GetChinaProvinceName(countryProvinceCityIds[1]);
                        // City lookup for China needs the province id as well as the city id.
                        var cityName = RegionHelper.GetChinaCityName(countryProvinceCityIds[1], countryProvinceCityIds[2]);
                        region = $"{countryName}|{provinceName}|{cityName}";
                    }
                    else
                    {
                        var cityName = RegionHelper.GetOtherCountryCityName(countryProvinceCityIds[0], countryProvinceCityIds[2]);
                        region = $"{countryName}|{cityName}";
                    }
                }
            }

            return region;
        }

        /// <summary>
        /// Friendship is checked again at click time. An existing friend gets a hint instead of the
        /// apply page.
        /// </summary>
        private async void OnApplyFriend(object obj)
        {
            if (_contactsManager.ContactsAddresses.FirstOrDefault(m => m.Id == _contactId) == null)
            {
                await _uiManager.ShowPageAsync<IApplyFriendPageViewModel>(new ApplyFriendPageViewModel(_contactId, false, ""));
            }
            else
            {
                _uiManager.ShowHintMessage("AlreadyFriend");
            }
        }

       

        /// <summary>
        /// A contact missing from the list at click time gets the same hint as the NotFriends
        /// result. IsBusy covers only the chat-creation call.
        /// </summary>
        protected override async void OnSendMessage(object obj)
        {
            var contact = _contactsManager.ContactsAddresses.FirstOrDefault(m => m.Id == _contactId);
            if (contact == null)
            {
                _uiManager.ShowHintMessage("NotExistingInFriendsListOfOther");
                return;
            }
            
            IsBusy = true;
            var result = await _messageManager.CreateOneToOneChatAsync(contact);
            IsBusy = false;

            switch (result.CreateChatTableStatus)
            {
                case CreateChatTableStatus.Success:
                    Logger.WriteLineDebug($"ShowChatTablePage of OnSendMessage begin ChatTable:{result.ChatTable.Name}");
                    await ChatTablePageCreator.ShowChatTablePage(result.ChatTable);
                    Logger.WriteLineDebug($"ShowChatTablePage of OnSendMessage end ChatTable:{result.ChatTable.Name}");
                    break;
                case CreateChatTableStatus.HasInvalidUsers:
                    _uiManager.ShowHintMessage("HasInvalidUsers");
                    break;
                case CreateChatTableStatus.NotFriends:
                    _uiManager.ShowHintMessage("NotExistingInFriendsListOfOther");
                    break;
                case CreateChatTableStatus.Fail:
                    // On failure, an existing chat with this friend is opened if one is found.
                    // Otherwise the hint depends on whether the client is connected.
                    var chatTable = _contactsManager.GetChatTablebyfriendId(contact.Id);

                    if (chatTable != null)
                    {
                        await ChatTablePageCreator.ShowChatTablePage(chatTable);
                    }
                    else
                    {
                        var clientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
                        _uiManager.ShowHintMessage(clientManager.IsConnected ? "CreateChatTableFailed" : "NetworkDisconnection");
                    }
                    break;
            }
        }
        
        protected override async void OnAddMember(object o)
        {
            await _uiManager.ShowPageAsync<IAddGroupMemberPageViewModel>(new AddGroupMemberPageViewModel());
        }

        /// <summary>
        /// Chats are removed only after the user confirms with Yes. RemoveFriendRelatedChat is not
        /// awaited.
        /// </summary>
        protected override async void OnClearChatMessages(object obj)
        {
            var result = await _uiManager.ShowMessageBoxAsync("Prompt", "ConfirmClearChatMessage", MessageBoxButtonEnum.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                _contactsManager.RemoveFriendRelatedChat(_contactId);
            }
        }
       

        /// <summary>
        /// The page closes only when the delete succeeds. A false result leaves the page open with
        /// no message, and exceptions are logged.
        /// </summary>
        protected override async void OnDeleteFriend(object obj)
        {
            try
            {
                var result = await _uiManager.ShowMessageBoxAsync("Prompt", "ConfirmDeleteFriend", MessageBoxButtonEnum.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    IsBusy = true;
                    var successful = await _contactsManager.DeleteContactAsync(_contactId);
                    IsBusy = false;
                    if (successful)
                    {
                        OnClosedRequest();
                    }
                }
            }
            catch(Exception e)
            {
                Logger.WriteLineError($"Delete friend error : {e}");
            }
        }
        
        /// <summary>
        /// The handler is removed before the base class disposes, so the manager no longer calls
        /// into this instance.
        /// </summary>
        protected override void DoDispose()
        {
            _contactsManager.ContactInfoUpdated -= OnContactInfoUpdated;
            base.DoDispose();
        }
    }
}
