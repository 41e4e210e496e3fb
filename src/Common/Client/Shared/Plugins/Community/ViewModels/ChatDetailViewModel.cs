/*
 * Backs the detail view of one local chat. For a group chat it builds a group info view model and
 * starts loading its data without waiting for it. For a one-to-one chat it builds a contact
 * profile for the member who is not the current account. One command opens a contact profile page
 * from either a contact profile or a group member argument.
 */
using System;
using System.Linq;
using System.Timers;
using System.ComponentModel;
using System.Windows.Input;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class ChatDetailViewModel : IUS.Common.Client.ViewModels.ViewModel
    {
        public ContactProfilePageViewModel ContactProfile { get; }

        public bool IsGroup { get; }

        public GroupInfoPageViewModel GroupProfile { get; }

        public ICommand ShowProfileCommand { get; }

        public ChatDetailViewModel(LocalChatTable localChatTable)
        {
            IsGroup = localChatTable.IsGroup;

            ShowProfileCommand = new RelayCommand(ShowProfileView, null);

            if (IsGroup)
            {
                GroupProfile = new GroupInfoPageViewModel(localChatTable.Id, localChatTable.Name);
                InitializeGroupProfile();
            }
            else
            {
                var members = AppManager.Instance.GetManager<IMessageManager>().GetMemebersById(localChatTable.Id);
                var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                var currentUserId = accountManager.CurrentAccountDetail.Id;
                // Takes the first member whose id differs from the current account. If the chat
                // holds only the current user, nothing matches and the constructor throws.
                var target = members.FirstOrDefault(m=>m.MemberId != currentUserId);
                if(target == null)
                {
                    throw new NullReferenceException(string.Format("LocalTableMember {0} is null", currentUserId));
                }
                ContactProfile = new ContactProfilePageViewModel(target.MemberId
                                                               , target.MemberName
                                                               , target.DisplaySmallAvatar
                                                               , false);
            }
        }

        /// <summary>
        /// The constructor cannot await, so the group profile exists before its data has loaded.
        /// </summary>
        private async void InitializeGroupProfile()
        {
            await GroupProfile.InitDatasAsync();
        }

        /// <summary>
        /// Both type checks run independently, and an argument of neither type shows nothing. A
        /// group member is wrapped in a new contact profile before its page is shown.
        /// </summary>
        private void ShowProfileView(Object args)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var contactArg = args as ContactProfilePageViewModel;
            if (contactArg != null)
            {
                uiManager.ShowPageAsync<IContactProfilePageViewModel>(contactArg, false);
            }

            var groupMemArg = args as GroupMemberViewModel;
            if (groupMemArg != null)
            {
                var profile = new ContactProfilePageViewModel(groupMemArg.MemberId, groupMemArg.DisplayName, groupMemArg.Icon, false);
                uiManager.ShowPageAsync<IContactProfilePageViewModel>(profile, false);
            }
        }
    }
}
