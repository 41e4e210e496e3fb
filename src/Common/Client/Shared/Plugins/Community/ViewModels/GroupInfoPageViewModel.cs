/*
 * Backs the group profile page: name and member count, the member list, and which actions are
 * visible depending on whether the current account belongs to or created the group. The
 * constructor sets the commands and an initial visibility from the group manager's cached Groups.
 * InitDatasAsync must run after construction, as the group list cell does after showing the page.
 * It loads members from local data and fetches GroupDetail, which controls the add and delete
 * member commands and is required by send message and exit. AddressCollectionChanged events switch
 * between the member and non-member command sets. OnClosedRequest detaches both handlers and
 * disposes the member list.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Alsaren.IUS.Common.Args;

    using miviVel.Common.Client.Shared.Common.ViewModels;
    using miviVel.Common.Client.Shared.Common.Commands;
    using miviVel.Common.Client.Shared.Common.Interfaces;
    using miviVel.Common.Client.Shared.Managers;
    using miviVel.Common.Client.Shared.Managers.Interfaces;
    using miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Interfaces;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Client.Enums;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Utilities;

    public class GroupInfoPageViewModel : ProfilePageBaseViewModel, IGroupInfoPageViewModel
    {
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;
        private readonly IUIManager _uiManager;
        private readonly IGroupManager _groupManager;
        private string _groupName;
        /// <summary>
        /// Stays null until SetMemberCommandsVisibility succeeds. While it is null, OnSendMessage
        /// and OnDeleteFriend do nothing after their prompt.
        /// </summary>
        private GroupDetail _groupDetail;
        private readonly string _groupId;
        private readonly string _accountId;

        public string GroupName 
        {
            get
            {
                return this._groupName;
            }
            set
            {
                if (this._groupName == value)
                {
                    return;
                }


                this._groupName = value;
           
                OnPropertyChanged(nameof(this.GroupName));
            }
        }

        /// <summary>
        /// For example, a group named "Team" with 5 entries in GroupMembers reads "Team (5)". The
        /// property is re-announced on every change to that collection.
        /// </summary>
        public string GroupSummary
        {
            get
            {
                return $"{this.GroupName} ({this.GroupMemberListViewModel.GroupMembers.Count})";
            }
        }

        public GroupMemberListViewModel GroupMemberListViewModel { get; }

        public ButtonCommand ApplyGroupCommand { get; }

        public ImageCommand DeleteMemberCommand { get; }

        public ICommand ShowProfileCommand { get; }

        public GroupInfoPageViewModel(string groupId, string groupName)
        {
            this._accountId = AppManager.Instance.GetManager<ILocalDataManager>().AccountId;
            this.GroupName = groupName;
            this._groupId = groupId;
            this._platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            this._localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            this._groupManager = AppManager.Instance.GetManager<IGroupManager>();
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();
            this._groupManager.AddressCollectionChanged += GroupCollectionChanged;

            this.GroupMemberListViewModel = new GroupMemberListViewModel(groupId);
            // This subscription keeps GroupSummary's member count current, and OnClosedRequest
            // removes it.
            this.GroupMemberListViewModel.GroupMembers.CollectionChanged += OnGroupMembersCollectionChanged;

            this.DeleteCommand.Description = "DeleteAndExit";
            this.SendMessageCommand.Description = "SendMessage";
            this.ApplyGroupCommand = new ButtonCommand(this.OnApplyGroup, "ApplyGroup")
            {
                IsVisible = false
            };
            this.DeleteMemberCommand = new ImageCommand(
                "DeleteMember",
                this.OnDeleteMember,
                "DeleteMembers")
            {
                IsVisible = false
            };
            this.ShowProfileCommand = new RelayCommand(this.ShowProfileView);

            // A group missing from the cached Groups means the account is not a member, so the
            // chat, exit and send actions are hidden and only applying to join is offered.
            if (this._groupManager.Groups.FirstOrDefault(g => g.Id == groupId) == null)
            {
                this.ClearChatMessagesCommand.IsVisible = false;
                this.DeleteCommand.IsVisible = false;
                this.SendMessageCommand.IsVisible = false;
                this.ApplyGroupCommand.IsVisible = true;
            }

            // Member management stays hidden until SetMemberCommandsVisibility confirms that the
            // current account is the creator.
            this.DeleteMemberCommand.IsVisible = false;
            this.AddMemberCommand.IsVisible = false;
        }

        private async void GroupCollectionChanged(object sender, CollectionChangedArgs<LocalGroupAddress> e)
        {
            // Matches by group id. If the group appears in both AddedItems and RemovedItems, the
            // added branch wins because of the else-if. Events about other groups change nothing.
            if (e.AddedItems.Any(g => g.Id == this._groupId))
            {
                this.ApplyGroupCommand.IsVisible = false;
                this.SendMessageCommand.IsVisible = true;
                this.DeleteCommand.IsVisible = true;
                this.ClearChatMessagesCommand.IsVisible = true;
            }
            else if (e.RemovedItems.Any(g => g.Id == this._groupId))
            {
                this.ApplyGroupCommand.IsVisible = true;
                this.SendMessageCommand.IsVisible = false;
                this.DeleteCommand.IsVisible = false;
                this.ClearChatMessagesCommand.IsVisible = false;
            }
        }

        /// <summary>
        /// Sets IsBusy through the dispatcher, then queries the non-removed members of this group
        /// and fills the list on a background thread, then sets the command visibility. Any error
        /// is logged, and the finally clears IsBusy on the dispatcher.
        /// </summary>
        public async Task InitDatasAsync()
        {
            try
            {
                this._platformManager.MainDispatcher.Invoke(() =>
                {
                    this.IsBusy = true;
                });

                await Task.Run(() =>
                {
                    var members = this._localDataManager
                        .GetMany<LocalTableMember>(m => m.TableId == this._groupId && !m.IsRemoved)
                        .ToList();
                    this.GroupMemberListViewModel.FillDatas(members);
                });

                await this.SetMemberCommandsVisibility();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Initialize group members error {ex}");
            }
            finally
            {
                this._platformManager.MainDispatcher.Invoke(() =>
                {
                    this.IsBusy = false;
                });
            }
        }

        private async Task SetMemberCommandsVisibility()
        {
            try
            {
                // The fetched detail is kept for later use by OnSendMessage and OnDeleteFriend.
                this._groupDetail = await this._groupManager.GetGroupDetailAsync(this._groupId);

                if (this._groupDetail != null)
                {
                    // A null detail or a null Creator counts as not the creator. Only the creator
                    // gets the member commands and the list's extra buttons; the early return
                    // skips the hiding lines below.
                    if (this._groupDetail.Creator?.Id == this._accountId)
                    {
                        this.DeleteMemberCommand.IsVisible = true;
                        this.AddMemberCommand.IsVisible = true;
                        this.GroupMemberListViewModel.AddButtons();
                        return;
                    }
                }

                this.DeleteMemberCommand.IsVisible = false;
                this.AddMemberCommand.IsVisible = false;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"GroupInfoPageViewModel-SetMemberCommandsVisibility -error :{e} ");
            }
        }

        private void ShowProfileView(object args)
        {
            // Arguments of any other type are ignored.
            if (args is GroupMemberViewModel group)
            {
                var viewModel = new ContactProfilePageViewModel(group.MemberId, group.DisplayName, group.Icon);
                this._uiManager.ShowPageAsync<IContactProfilePageViewModel>(viewModel, false, true);
            }
        }

        private void OnDeleteMember(object o)
        {
            // Opens the delete-member page for the same group id; that page reads its members from
            // the group manager's cache.
            this._uiManager.ShowPageAsync<IDeleteGroupMemberPageViewModel>(new DeleteGroupMemberPageViewModel(this._groupId));
        }

        private void OnGroupMembersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Announces GroupSummary so the count in the title follows membership changes.
            this.OnPropertyChanged(() => this.GroupSummary);
        }

        private async void OnApplyGroup(object obj)
        {
            await this._uiManager.ShowPageAsync<IApplyFriendPageViewModel>(new ApplyFriendPageViewModel(this._groupId, true, this.GroupName));
        }

        protected override async void OnAddMember(object o)
        {
            await this._uiManager.ShowPageAsync<IAddGroupMemberPageViewModel>(new AddGroupMemberPageViewModel(this._groupId));
        }

        protected override async void OnClearChatMessages(object obj)
        {
            var result = await this._uiManager.ShowMessageBoxAsync("Prompt", "ConfirmClearChatMessage", MessageBoxButtonEnum.YesNo);

            // Chat history is cleared only after a Yes and only while the group is still in the
            // cached Groups.
            if (result == MessageBoxResult.Yes)
            {
                var group = this._groupManager.Groups.FirstOrDefault(m => m.Id == this._groupId);
                if (group != null)
                {
                    var messageManager = AppManager.Instance.GetManager<IMessageManager>();
                    messageManager.RemoveChatTable(this._groupId);
                }
            }
        }

        protected override async void OnDeleteFriend(object obj)
        {
            var result = await this._uiManager.ShowMessageBoxAsync("Prompt", "ConfirmExitGroupMessage", MessageBoxButtonEnum.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
                // Without a loaded GroupDetail the confirmation has no effect and the page stays
                // open.
                if(this._groupDetail != null)
                {
                    this.IsBusy = true;
                    // The creator dismisses the whole group; any other member only exits it. In
                    // either case the page then closes.
                    if (this._groupDetail.Creator?.Id == localDataManager.AccountId)
                    {
                        await this._groupManager.DismissGroupAsync(this._groupId);
                    }
                    else
                    {
                        await this._groupManager.ExitGroupAsync(this._groupId);
                    }
                    this.IsBusy = false;
                    this.OnClosedRequest();
                }
            }
        }

        protected override async void OnSendMessage(object obj)
        {
            var messageManager = AppManager.Instance.GetManager<IMessageManager>();
            if (this._groupDetail != null)
            {
                // Builds the chat from the loaded detail. Any existing ChatTablePageViewModel is
                // hidden before the new chat page is shown.
                var chatTable = messageManager.CreateGroupChat(this._groupDetail);

                if (AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<IChatTablePageViewModel>() is ChatTablePageViewModel vm)
                {
                    vm.IsVisible = false;
                }

                await Utilities.ChatTablePageCreator.ShowChatTablePage(chatTable);
            }
        }

        protected override void OnClosedRequest()
        {
            // Handlers are detached before base closing runs, so that later collection or group
            // events no longer reach this instance.
            this.GroupMemberListViewModel.GroupMembers.CollectionChanged -= this.OnGroupMembersCollectionChanged;
            this._groupManager.AddressCollectionChanged -= GroupCollectionChanged;
            this.GroupMemberListViewModel.Dispose();
            base.OnClosedRequest();
        }

        protected override void DoDispose()
        {
            this.GroupMemberListViewModel.Dispose();
            base.DoDispose();
        }
    }
}
