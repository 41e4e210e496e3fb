/*
 * Backs one cell in the chat tab list, showing a chat table's name, avatar, last-message summary
 * and time, and opening the chat page when tapped. The constructor reads the stored message info
 * for the table and subscribes to contact updates. While subscribed, name and avatar changes for
 * members of one-to-one tables are copied into the cell, and DoDispose ends the subscription.
 * Deleting the cell disposes the open chat page for this table on PC logins and then removes the
 * table through the message manager. UpdateSummary refreshes summary and time when a newer message
 * arrives. MessageSummary is filled only on PC logins.
 */
#region

using System;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;
using Alsaren.miviVel.Protocol.Infrastructures;

#endregion

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class ChatTabCellViewModel : DeletedViewModel
    {
        private readonly LocalChatTable _localChatTable;
        private readonly IMessageManager _messageManager;
        private readonly IContactsManager _contactsManager;

        public ICommand TabbedCommand { get; }

        /// <summary>
        /// Order matters: _messageManager is set before SetUserAvatar reads members, and Summary
        /// before SetMessageSummary copies it. The time is formatted only for a non-blank summary;
        /// otherwise LatestTime stays null and its getter shows the current time.
        /// </summary>
        public ChatTabCellViewModel(LocalChatTable localChatTable, Action beginAction, Action endAction) : base(
            beginAction, endAction)
        {
            TabbedCommand = new ButtonCommand(OnTabbed);
            _localChatTable = localChatTable;
            _messageManager = AppManager.Instance.GetManager<IMessageManager>();
            var tableInfo = _messageManager.GetMessageInfo(localChatTable.Id);
           
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            _contactsManager.ContactInfoUpdated += OnContactInfoUpdated;
               
            Name = localChatTable.Name;

            Summary = tableInfo.Summary;
            SetMessageSummary();
            SetUserAvatar(localChatTable);
            if (!string.IsNullOrWhiteSpace(Summary))
            {
                FormatDateTime(tableInfo.LastUpdateTime);
            }
        }

        private void OnContactInfoUpdated(object sender, System.Collections.Generic.IEnumerable<IChangedContactInfo> e)
        {
            // Group tables are skipped, so their name and default group icon never follow a
            // contact change.
            if (_localChatTable.IsGroup) return;
            foreach (var contactUpdate in e)
            {
                switch (contactUpdate)
                {
                    // A display-name change is written to the stored table, the in-memory table,
                    // the matching member entry and the cell's Name; the inner break stops after
                    // the first matching member.
                    case ChangedContactDisplayName displayName:
                        foreach (var member in _messageManager.GetMemebersById(_localChatTable.Id))
                        {
                            if (member.MemberId == displayName.ContactId)
                            {
                                _messageManager.UpdateChatTableName(_localChatTable.Id, displayName.DisplayName);
                                _localChatTable.Name = displayName.DisplayName;
                                _localChatTable.TableMembers.FirstOrDefault(t => t.MemberId == member.MemberId).MemberName = displayName.DisplayName;
                                Name = displayName.DisplayName;
                                break;
                            }
                        }
                        break;

                    // An avatar change for any member of this table replaces the cell icon, and a
                    // null or empty avatar falls back to the default user avatar.
                    case ChangedContactAvatar avatar:

                        if (_messageManager.GetMemebersById(_localChatTable.Id).ToList().Any(t => t.MemberId == avatar.ContactId))
                        {
                            Icon = avatar.SmallAvatar;
                            if (Icon == null || Icon.Length == 0)
                            {
                                Icon = LoadImageHelper.LoadDefaultUserAvatar();
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// On any login source other than PersonalComputer, MessageSummary is left as it was (null
        /// until set elsewhere).
        /// </summary>
        private void SetMessageSummary()
        {
            var loadSource = AppManager.Instance.GetManager<IPlatformManager>().LoginSource;
            if (loadSource == LoginSource.PersonalComputer)
            {
                MessageSummary = Summary;
            }
        }

        private async void OnTabbed(object obj)
        {
            await ChatTablePageCreator.ShowChatTablePage(_localChatTable);
        }

        /// <summary>
        /// On PC logins, the chat page is disposed on the main dispatcher only if the current main
        /// content page shows this same table. The table is then removed on every login source.
        /// </summary>
        private void Delete()
        {
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            if (platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                platformManager.MainDispatcher.Invoke(() =>
                {
                    var page = AppManager.Instance.GetManager<IUIManager>().CurrentMainContentPage?.ViewModel as ChatTablePageViewModel;
                    if (page != null && page.Id == _localChatTable.Id)
                    {
                        page.Dispose();
                    }
                });
            }
            _messageManager.RemoveChatTable(_localChatTable.Id, false);
        }

        /// <summary>
        /// Detaching lets the contacts manager stop calling into this cell once it is disposed.
        /// </summary>
        protected override void DoDispose()
        {
            _contactsManager.ContactInfoUpdated -= OnContactInfoUpdated;
        }

        /// <summary>
        /// Group tables always get the default group avatar. One-to-one tables use the small avatar
        /// of the first member that is not the local account, falling back to the default user
        /// avatar when none is found or its bytes are empty.
        /// </summary>
        private void SetUserAvatar(LocalChatTable localChatTable)
        {
            if (localChatTable.IsGroup)
            {
                Icon = LoadImageHelper.LoadDefaultGroupAvatar();
                return;
            }
            var memberTable = _messageManager.GetMemebersById(localChatTable.Id);
            var localAccountManager = AppManager.Instance.GetManager<ILocalDataManager>();

            var member = memberTable.FirstOrDefault(m => m.MemberId != localAccountManager.AccountId);

            if (member != null)
            {
                Icon = member.DisplaySmallAvatar;
            }

            if (Icon == null || Icon.Length == 0)
            {
                Icon = LoadImageHelper.LoadDefaultUserAvatar();
            }
        }

        private void FormatDateTime(DateTime dateTime)
        {
            // Converting both times to TimeSpan and taking Duration gives an absolute gap, so a
            // time in the future is judged by its distance just like a past one.
            var messageTime = new TimeSpan(dateTime.Ticks);
            var nowTime = new TimeSpan(DateTime.Now.Ticks);
            var span = messageTime.Subtract(nowTime).Duration();

            // Over 7 whole days shows the date, for example "2024/01/05"; 2 to 7 days, or a day
            // before yesterday, shows the translated weekday name.
            if (span.Days > 7)
            {
                LatestTime = dateTime.ToString("yyyy/MM/dd");
            }
            else if (span.Days <= 7 && (span.Days > 1 || dateTime.Date < DateTime.Now.Date.AddDays(-1)))
            {
                var day = dateTime.DayOfWeek.ToString();
                LatestTime = TranslateHelper.Translate(day);
            }
            else if (span.Days <= 1 && dateTime.Date < DateTime.Now.Date)
            {
                LatestTime = TranslateHelper.Translate("Yesterday");
            }
            else
            {
                // Remaining cases are times on today's date or later.
                LatestTime = dateTime.ToString("HH:mm");
            }
        }

        protected override void ExecuteDelete()
        {
            Delete();
        }

        /// <summary>
        /// Unlike the constructor, this formats the time even when the new summary is blank.
        /// </summary>
        public void UpdateSummary(LocalMessage lastMessage)
        {
            Summary = _messageManager.GetMessageSummary(lastMessage.Content);
            FormatDateTime(lastMessage.UpdateTime);
            SetMessageSummary();
        }

        public string Name
        {
            get => _name;
            set
            {
                // The setters skip unchanged values so bindings are not notified needlessly.
                if (_name == value)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged();
            }
        }

        public string Summary
        {
            get => _summary;
            set
            {
                if (_summary == value)
                {
                    return;
                }

                _summary = value;
                OnPropertyChanged();
            }
        }

        public byte[] Icon
        {
            get => _icon;
            protected set
            {
                // Byte arrays compare by reference here, so a new array holding the same bytes
                // still raises a change.
                if (_icon == value)
                {
                    return;
                }

                _icon = value;
                OnPropertyChanged();
            }
        }


        public int MessageCount
        {
            get => _messageCount;
            set
            {
                if (_messageCount == value)
                    return;
                _messageCount = value;
                OnPropertyChanged();
                // Each count change reruns SetMessageSummary, which on PC logins re-copies
                // Summary.
                SetMessageSummary();
            }
        }

        public string LatestTime
        {
            // A null stored time reads as the current time in "HH:mm" form.
            get => _latestTime ?? DateTime.Now.ToString("HH:mm");
            protected set
            {
                if (_latestTime == value)
                {
                    return;
                }

                _latestTime = value;
                OnPropertyChanged();
            }
        }

        public LocalChatTable ChatTable => _localChatTable;

        private string _name;
        private string _summary;
        private byte[] _icon;
        private int _messageCount;
        private string _latestTime;
        private string _messageSummary;

        public string MessageSummary
        {
            get
            {
                return _messageSummary;
            }
            set
            {
                // This setter notifies even when the value is unchanged, unlike the other
                // properties.
                _messageSummary = value;
                OnPropertyChanged(() => MessageSummary);
            }
        }
    }
}
