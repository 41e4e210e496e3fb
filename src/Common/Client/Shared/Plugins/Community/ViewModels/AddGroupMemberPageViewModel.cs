/*
 * Offers the contacts that can be picked, checks that at least one is picked, and sends the picks
 * through GroupManager, either as a new group or as an addition to an existing one. ContactList is
 * the fixed full set of candidates, while Contacts and Addresses are the collections shown.
 * Confirm reads the checks from ContactList rather than from the shown collections, so a filter
 * does not drop picks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// Picks contacts: without a group they make a new group (named after this account and the
    /// picked contacts), with one they join it; its current members are not offered.
    /// </summary>
    internal sealed class AddGroupMemberPageViewModel : OperationGroupMemberBaseViewModel, IAddGroupMemberPageViewModel
    {
        private readonly string _groupId;
        private readonly IUIManager _uiManager;

        public AddGroupMemberPageViewModel(string groupId = null)
        {
            _groupId = groupId;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            IsAddGroupMember = groupId != null;
            var memberIds = new List<string>();
            // A missing or null entry for the group leaves memberIds empty, so every contact is
            // offered.
            if (groupId != null && GroupManager.GroupMembers.ContainsKey(groupId) && GroupManager.GroupMembers[groupId] != null)
            {
                // Members marked IsRemoved are not counted, so a contact who has left the group
                // can be picked again.
                memberIds = GroupManager.GroupMembers[groupId].Where(m => !m.IsRemoved).Select(m => m.MemberId).ToList();
            }
            ContactList = ContactsManager.ContactsAddresses
                                         .Where(c => !memberIds.Contains(c.Id))
                                         .Select(c => new UserAddressViewModel(c))
                                         .ToList();
            foreach (var contact in ContactList)
            {
                contact.PropertyChanged += OnContactPropertyChanged;
            }
            // Both collections are new copies holding the same items, so later changes to them
            // leave ContactList whole.
            Contacts = new ObservableCollection<UserAddressViewModel>(ContactList);
            Addresses = new ObservableCollection<IAddressViewModel>(ContactList);
            ConfirmCommand = new ButtonCommand(OnConfirm, "Confirm");
        }

        protected override void GetFilterData()
        {
            base.GetFilterData();
            // After the base step, Addresses is rebuilt to hold exactly the items in Contacts.
            Addresses.Clear();
            foreach (var contact in Contacts)
            {
                Addresses.Add(contact);
            }
        }

        private async void OnConfirm(object obj)
        {
            var members = ContactList.Where(c => c.Checked).Select(c => c.Address).ToList();
            if (!members.Any())
            {
                _uiManager.ShowHintMessage("GroupMemberIsRequired");
                return;
            }
            try
            {
                IsBusy = true;
                bool success;
                if (_groupId == null)
                {
                    var myName = AppManager.Instance.GetManager<IAccountManager>().CurrentAccountDetail?.Name;
                    // Example: account name N1 and picks N2 and N3 give "N1,N2,N3". A null or
                    // empty name, including a missing account detail, is skipped, so no empty part
                    // or stray comma appears.
                    var groupName = string.Join(",", new[] { myName }.Concat(members.Select(m => m.DisplayName)).Where(n => !string.IsNullOrEmpty(n)));
                    var result = await GroupManager.CreateGroupAsync(groupName, members);
                    success = result.CreateGroupStatus == CreateGroupStatus.Success;
                }
                else
                {
                    // Only additions are sent; the empty list means no member is removed.
                    var result = await GroupManager.ChangeGroupMembersAsync(_groupId, members, new List<LocalUserAddress>());
                    success = result == ChangeMemberStatus.Success;
                }
                if (success)
                {
                    // The page closes only on success; a failed result keeps it open with the
                    // picks still checked.
                    OnClosedRequest();
                }
                else
                {
                    _uiManager.ShowHintMessage("OperationFailed");
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged and shows no hint, while finally still clears
                // IsBusy.
                Logger.WriteLineError($"Add group members failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
