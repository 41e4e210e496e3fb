/*
 * Row for a phone contact that has an account on the server, with an add button that sends a
 * friend request. The constructor sets the starting state: a friend shows "HasAdded" with the
 * button hidden, and a user with a pending request shows "AlreadySent" with the button hidden.
 * Otherwise HasBeenAdded stays false. AddCommandExecute raises AddContact with true before the
 * server call and false after it, so the page can show a busy state, and then updates the row from
 * the result.
 */
using System;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    internal class ContactCellViewModel : ContactBaseViewModel
    {
        private readonly ContactInfo _contactInfo;

        public event EventHandler<bool> AddContact;

        /// <summary>
        /// hasAlreadySent tells whether the list page found an existing apply form from this
        /// account to this user.
        /// </summary>
        public ContactCellViewModel(ContactInfo contactInfo, bool hasAlreadySent) : base("Add")
        {
            _contactInfo = contactInfo;
            DisplayName = contactInfo.UserAddress.DisplayName;
            SetUserAvatar(contactInfo.UserAddress.SmallAvatar);
            Summary = $"{TranslateHelper.Translate("MobileContact")}:{contactInfo.ContactName}";
            if (contactInfo.IsFriend)
            {
                SetAddedText(contactInfo.IsFriend, true);
                return;
            }
            SetAddedText(hasAlreadySent, false);
        }

        protected override async void AddCommandExecute(object obj)
        {
            try
            {
                // Once the contact is marked as added, pressing the button does nothing.
                if (!HasBeenAdded)
                {
                    OnAddContact(true);
                    var result = await ContactsManager.ApplyContactAsync(_contactInfo.UserAddress.Id);
                    // If ApplyContactAsync throws, execution jumps to the catch below and this
                    // false notification is skipped.
                    OnAddContact(false);
                    switch (result.Result)
                    {
                        // An existing request and a successful request both mark the row as sent
                        // but not yet a friend.
                        case ApplyResult.ApplyAlreadyExist:
                        case ApplyResult.Success:
                            SetAddedText(true, false);
                            break;
                        // The other user has already sent a request. Answering Yes accepts it
                        // using the returned ApplyId and marks the row "HasAdded"; answering No
                        // leaves the row unchanged.
                        case ApplyResult.ApplyAlreadyRequestByOther:
                            {
                                if (await UiManager.ShowMessageBoxAsync("Prompt", "ApplyAlreadyRequestByOther", MessageBoxButtonEnum.YesNo) == MessageBoxResult.Yes)
                                {
                                    var localApplyFriendInfo = new LocalApplyFriendInfo { Id = result.ApplyId };
                                    await ContactsManager.AcceptBeFriendAsync(localApplyFriendInfo);
                                    SetAddedText(true, true);
                                }

                                break;
                            }

                        case ApplyResult.Fail:
                            // A failed request only shows a hint, and the button stays available
                            // for another try.
                            UiManager.ShowHintMessage("ApplyFail");
                            break;
                    }
                }
            }
            catch (Exception error)
            {
                Logger.WriteLineError($"Add contact error:{error}");
            }
        }

        /// <summary>
        /// hasAdded sets the button state through HasBeenAdded, and isAdded picks the text key:
        /// true gives "HasAdded" (friend), false gives "AlreadySent" (request pending).
        /// </summary>
        private void SetAddedText(bool hasAdded, bool isAdded)
        {
            AddedText = isAdded ? "HasAdded" : "AlreadySent";
            HasBeenAdded = hasAdded;
        }

        private void OnAddContact(bool status)
        {
            AddContact?.Invoke(this, status);
        }
    }
}
