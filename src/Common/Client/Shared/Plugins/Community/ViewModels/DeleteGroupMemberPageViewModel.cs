/*
 * Lists the members of one group, leaving out the current account, as checkable contacts and
 * removes the checked ones through the group manager. The constructor reads the group manager's
 * cached GroupMembers entry for the group id and wraps each member in a UserAddressViewModel. It
 * hooks each item's PropertyChanged to the base handler and seeds both Contacts and Addresses from
 * the same list. GetFilterData keeps Addresses in step with Contacts after the base filtering. A
 * null group id skips all of this and asks to close straight away.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
    using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
    using Alsaren.miviVel.Common.Client.Shared.Managers;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

    internal sealed class DeleteGroupMemberPageViewModel : OperationGroupMemberBaseViewModel, IDeleteGroupMemberPageViewModel
    {
        private readonly IUIManager _uiManager;
        /// <summary>
        /// Assigned only when a non-null group id is passed.
        /// </summary>
        private readonly string _groupId;

        public ICommand DeleteCommand { get; }

        public DeleteGroupMemberPageViewModel(string groupId)
        {
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();
            // Set before the null check, so it holds even on the immediate-close path.
            this.IsDeleteStatus = true;

            if (groupId != null)
            {
                this._groupId = groupId;

                // DeleteCommand and ConfirmCommand (set below) both run OnDeleteExecute.
                this.DeleteCommand = new RelayCommand(this.OnDeleteExecute);

                var accountId = AppManager.Instance.GetManager<ILocalDataManager>().AccountId;
                // Falls back to an empty list when the cache has no entry for the group or the
                // entry is null, which leaves ContactList empty.
                var localGroup = new System.Collections.Generic.List<LocalTableMember>();
                if (GroupManager.GroupMembers.ContainsKey(groupId))
                {
                    var local = GroupManager.GroupMembers[groupId];
                    if (local != null)
                    {
                        localGroup = local;
                    }
                }

                // Drops the current account and maps each member's name into RemarkName. For
                // example, cached members A (self), B and C give contacts B and C.
                this.ContactList = localGroup
                            .Where(c => c.MemberId != accountId)
                            .Select(c => new UserAddressViewModel(new LocalUserAddress
                            {
                                Id = c.MemberId,
                                SmallAvatar = c.SmallAvatar,
                                RemarkName = c.MemberName
                            }))
                            .ToList();

                foreach (var item in this.ContactList)
                {
                    item.PropertyChanged += this.OnContactPropertyChanged;
                }

                this.Contacts = new ObservableCollection<UserAddressViewModel>(this.ContactList);
                this.Addresses = new ObservableCollection<IAddressViewModel>(this.ContactList);

                this.ConfirmCommand = new ButtonCommand(this.OnDeleteExecute, TranslateHelper.Translate("Delete"));
            }
            else
            {
                // On this path DeleteCommand, ConfirmCommand and the contact collections are never
                // assigned.
                this.OnClosedRequest();
            }
        }

        protected override void GetFilterData()
        {
            // Base filtering runs first, and then Addresses is rebuilt item by item from the
            // resulting Contacts.
            base.GetFilterData();

            this.Addresses.Clear();
            foreach (var address in this.Contacts)
            {
                this.Addresses.Add(address);
            }
        }

        private async void OnDeleteExecute(object obj)
        {
            try
            {
                this.IsBusy = true;

                // Reads Checked from ContactList, not from the filtered collections, so checked
                // contacts hidden by a filter are still included. With B checked and C not, the
                // list holds only B's address.
                var membersToDelete = this.ContactList.Where(c => c.Checked).Select(c => c.Address).ToList();
                if (membersToDelete.Any())
                {
                    // Sends an empty add list and the chosen removals. The page closes only on
                    // Success; any other status keeps it open with the selection intact.
                    var result = await this.GroupManager.ChangeGroupMembersAsync(this._groupId, new System.Collections.Generic.List<LocalUserAddress>(), membersToDelete);
                    if (result == ChangeMemberStatus.Success)
                    {
                        this.OnClosedRequest();
                    }
                }
                else
                {
                    // With nothing checked, the user sees a hint and no group change is requested.
                    this._uiManager.ShowHintMessage("GroupMemberIsRequired");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Delete group member failed: {ex}");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }
}
