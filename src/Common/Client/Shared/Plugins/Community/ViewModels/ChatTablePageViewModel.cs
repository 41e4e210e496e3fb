/*
 * Drives one chat conversation page. It loads the table's stored messages in the background and
 * wraps each stored message in a view model picked by its category. It keeps that list in step
 * with message-manager and contact events, and sends text and live messages. The message manager's
 * CurrentTableId and WatchingChatTable are shared state: they are pointed at this page's table by
 * the constructor and ChangeChatTable, and reset by DoDispose. The constructor and ChangeChatTable
 * wire fields, child view models and handlers, then call Initialize, which must run last because
 * it reads all of them. Leaving goes through CanLeave, which may ask the user to confirm and then
 * disposes the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.Albume;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    internal class ChatTablePageViewModel : BasePageViewModel, IChatTablePageViewModel
    {
        /// <summary>
        /// Id of the table now shown. The constructor and ChangeChatTable keep it equal to
        /// _localChatTable.Id, and it filters incoming messages, removal events and member lookups.
        /// </summary>
        private string _chatTableId;

        /// <summary>
        /// Manager references resolved once from AppManager in the constructor and never replaced.
        /// </summary>
        private readonly IMessageManager _messageManager;
        private readonly IPlatformManager _platformManager;
        private readonly IContactsManager _contactsManager;
        private readonly ILiveTalkingManager _liveTalkingManager;
        private readonly IUIManager _uiManager;

        private LocalChatTable _localChatTable;
        private string _title;
        private string _editingText;

        private bool _isLoading;

        private bool _disposed = false;
        /// <summary>
        /// When true, EditingText leaves the Send and More buttons as the constructor set them
        /// (Send shown, More hidden). When false, the two swap as the text becomes empty or
        /// non-empty.
        /// </summary>
        private bool _sendTextAlwaysShow;
        private bool _isShowMoreMessage;

        #region UI Proeprties
        public ButtonCommand SendTextMessageCommand { get; }
        public ButtonCommand MoreFeatureCommand { get; }
        public ButtonCommand RefreshMessagesCommand { get; }

        /// <summary>
        /// True only while OnRefreshMessageCommandExecute runs. A notification is raised only when
        /// the value actually changes.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    OnPropertyChanged("IsLoading");
                }
            }
        }

        /// <summary>
        /// Initialize assigns a fresh collection on every call instead of clearing the old one, so
        /// bindings follow it only through the notifications ChangeChatTable raises.
        /// </summary>
        public ObservableCollection<ChatMessageBaseViewModel> Messages { get; private set; }

        public ChatMoreFeatureViewModel ChatMoreFeatureViewModel { get; private set; }

        public LocalChatTable LocalChatTable
        {
            get { return _localChatTable; }
        }

        /// <summary>
        /// Every place that sets this also sets RefreshMessagesCommand.IsVisible to the same value.
        /// </summary>
        public bool IsShowMoreMessage
        {
            get { return _isShowMoreMessage; }
            set
            {
                if (_isShowMoreMessage != value)
                {
                    _isShowMoreMessage = value;
                    OnPropertyChanged(() => IsShowMoreMessage);
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// The button swap below runs even when the value is unchanged. For example, typing "a"
        /// shows Send and hides More, and setting "" or null reverses it.
        /// </summary>
        public string EditingText
        {
            get { return _editingText; }
            set
            {
                if (_editingText != value)
                {
                    _editingText = value;
                    OnPropertyChanged("EditingText");
                }

                if (!_sendTextAlwaysShow)
                {
                    this.SendTextMessageCommand.IsVisible = !string.IsNullOrEmpty(value);
                    this.MoreFeatureCommand.IsVisible = string.IsNullOrEmpty(value);
                }
            }
        }

        public string Id
        {
            get { return _chatTableId; }
        }

        public ChatDetailViewModel ChatDetailViewModel { get; private set; }
        public ICommand ShowChatDetailCommand { get; private set; }

        public ChatLiveTalkingViewModel ChatLiveTalkingViewModel { get; private set; }

        /// <summary>
        /// Created once and never replaced. It stays hidden until the Live command opens it, and
        /// hides again when a terminal is picked or the live-talking panel hides.
        /// </summary>
        public ChooseTerminalPageViewModel TerminalListViewModel { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Commands, managers and child view models must all exist before Initialize at the end
        /// reads them. EditingText is never set here, so button visibility comes only from the two
        /// initializers below.
        /// </summary>
        public ChatTablePageViewModel(LocalChatTable chatTable, bool sendTextAlwaysShow = false)
        {
            this._localChatTable = chatTable;
            this._sendTextAlwaysShow = sendTextAlwaysShow;

            // Hidden until the More button toggles it. ChangeChatTable swaps it for an instance
            // bound to the new table.
            this.ChatMoreFeatureViewModel = new ChatMoreFeatureViewModel(LocalChatTable) { IsVisible = false };
            this.ChatMoreFeatureViewModel.LiveCommandExecute += OnLiveCommandExecute;

            this.Title = chatTable.Name;
            this._platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            this._messageManager = AppManager.Instance.GetManager<IMessageManager>();
            this._contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            this._liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();

            // Removed again in DoDispose; it is the only subscription not made in Initialize or
            // for a child view model.
            this._contactsManager.ContactInfoUpdated += OnContactInfoUpdated;

            this._chatTableId = chatTable.Id;

            // The two initial visibilities are opposites. With sendTextAlwaysShow false, More
            // shows and Send hides, matching an empty EditingText.
            this.SendTextMessageCommand = new ButtonCommand(OnSendTextMessageCommandExecute, "Send") { IsVisible = sendTextAlwaysShow };
            this.MoreFeatureCommand = new ButtonCommand(OnMoreFeatureCommandExecute, "") { IsVisible = !sendTextAlwaysShow };
            this.RefreshMessagesCommand = new ButtonCommand(OnRefreshMessageCommandExecute, "ShowMoreMessage");

            // Tells the message manager which table this page is watching. DoDispose resets both
            // values to empty and null.
            this._messageManager.CurrentTableId = this._chatTableId;
            this._messageManager.WatchingChatTable = chatTable;
            this.ChatLiveTalkingViewModel = new ChatLiveTalkingViewModel(chatTable);
            this.ChatLiveTalkingViewModel.IsVisibleChanged += OnChatLiveTalkingVisibleChanged;

            this.TerminalListViewModel = new ChooseTerminalPageViewModel() { IsVisible = false };
            this.TerminalListViewModel.TerminalSelected += OnLive;

            Initialize();
        }

        /// <summary>
        /// Closing the live-talking panel also closes the terminal picker.
        /// </summary>
        private void OnChatLiveTalkingVisibleChanged(object sender, bool isVisible)
        {
            if (!isVisible)
            {
                this.TerminalListViewModel.IsVisible = false;
            }
        }

        /// <summary>
        /// The Live feature only opens the terminal picker; the live message itself is sent from
        /// OnLive once a terminal is chosen.
        /// </summary>
        private void OnLiveCommandExecute(object sender, EventArgs e)
        {
            this.TerminalListViewModel.IsVisible = true;
        }

        /// <summary>
        /// Sends a live message with a new id for the current table. Its content is the terminal id
        /// and display name joined by a colon, so terminal "T1" named "Ward" gives "T1:Ward".
        /// </summary>
        private void OnLive(object sender, TerminalItemViewModel terminal)
        {
            this.TerminalListViewModel.IsVisible = false;
            this._messageManager.SendMessage(
                new LiveMessageParameter(IdHelper.Generate<string>(),
                                      this._localChatTable.Id,
                                      $"{terminal.Id}:{terminal.TerminalDisplayName}"));
        }

        /// <summary>
        /// A display-name change of the other member of a one-to-one chat also renames the chat table
        /// and the page title, not only that user's message bubbles. An avatar change updates only the bubbles.
        /// </summary>
        private void OnContactInfoUpdated(object sender, IEnumerable<IChangedContactInfo> e)
        {
            // messagesSameUser is a deferred query, so it is evaluated when looped over and sees
            // Messages as it is then. Only user messages are matched; system messages have no
            // user.
            foreach (var changedContactInfo in e)
            {
                var messagesSameUser = this.Messages.OfType<UserMessageBaseViewModel>().Where(m => m.UserId == changedContactInfo.ContactId);
                switch (changedContactInfo)
                {
                    case ChangedContactDisplayName changedContactDisplayName:
                        // The table is renamed only when it is not a group and one of its members
                        // has the changed contact's id.
                        if (!this._localChatTable.IsGroup &&
                            this._messageManager.GetMemebersById(this._localChatTable.Id).Any(m => m.MemberId == changedContactInfo.ContactId))
                        {
                            this._localChatTable.Name = changedContactDisplayName.DisplayName;
                            Title = changedContactDisplayName.DisplayName;
                        }

                        foreach (var message in messagesSameUser)
                        {
                            message.UserName = changedContactDisplayName.DisplayName;
                        }
                        break;

                    case ChangedContactAvatar changedContactAvatar:
                        foreach (var message in messagesSameUser)
                        {
                            // Existing bubbles get the small avatar; messages added later take
                            // theirs from the member record in CreateMessage.
                            message.UserAvatar = changedContactAvatar.SmallAvatar;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the page to another table in place. It disposes old messages and the
        /// live-talking view model, repoints fields and the message manager, runs Initialize,
        /// raises the notifications Initialize does not raise, and rebuilds the more-feature view
        /// model. An exception stops the remaining steps and is only logged.
        /// </summary>
        public void ChangeChatTable(LocalChatTable chatTable)
        {
            try
            {
                // Old message view models are disposed before the clear, so any still held by the
                // old collection's bindings are already released.
                foreach (var message in this.Messages)
                {
                    message.Dispose();
                }
                this.Messages.Clear();

                // Detached before disposal, so the old instance no longer reaches
                // OnChatLiveTalkingVisibleChanged.
                this.ChatLiveTalkingViewModel.IsVisibleChanged -= OnChatLiveTalkingVisibleChanged;
                this.ChatLiveTalkingViewModel?.Dispose();

                // Fields and manager state must be repointed before Initialize, whose background
                // load reads _localChatTable and whose member lookups use _chatTableId.
                this._localChatTable = chatTable;
                Title = chatTable.Name;
                this._chatTableId = chatTable.Id;

                this._messageManager.CurrentTableId = this._chatTableId;
                this._messageManager.WatchingChatTable = chatTable;
                this.ChatLiveTalkingViewModel = new ChatLiveTalkingViewModel(chatTable);
                this.ChatLiveTalkingViewModel.IsVisibleChanged += OnChatLiveTalkingVisibleChanged;

                this.Initialize();
                // Raised after Initialize because only then do Messages and the other properties
                // hold their new values.
                this.OnPropertyChanged(()=>Title);
                this.OnPropertyChanged(()=>this.Messages);
                this.OnPropertyChanged(()=>this.ChatLiveTalkingViewModel);

                // The handler moves to the new instance so Live in the rebuilt panel still opens
                // the terminal picker.
                this.ChatMoreFeatureViewModel.LiveCommandExecute -= OnLiveCommandExecute;
                this.ChatMoreFeatureViewModel = new ChatMoreFeatureViewModel(chatTable) { IsVisible = false };
                this.ChatMoreFeatureViewModel.LiveCommandExecute += OnLiveCommandExecute;
                this.OnPropertyChanged(()=>this.ChatMoreFeatureViewModel);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChangeChatTable error:{ex}");
            }
        }

        /// <summary>
        /// ChangeChatTable calls this again, so each handler is removed before it is added,
        /// leaving a single subscription for DoDispose to remove. Messages is
        /// replaced rather than cleared, and bindings see the new collection only through the
        /// property notifications the callers raise.
        /// </summary>
        public void Initialize()
        {
            Logger.WriteLineDebug("ChatTablePageViewModel async  Initialize begin");
            this.Messages = new ObservableCollection<ChatMessageBaseViewModel>();

            this._messageManager.ChatMessageCollectionChanged -= OnChatMessageCollectionChanged;
            this._messageManager.ChatMessageCollectionChanged += OnChatMessageCollectionChanged;

            // Desktop logins only: show-more state, the detail panel and the close-on-removal
            // handlers. Other login sources never assign ChatDetailViewModel or
            // ShowChatDetailCommand, so those stay null there.
            if (this._platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                // Initialize has just replaced Messages with an empty collection, so the count is
                // 0 here and the "show more" button starts visible only when DefaultMessageCount
                // is also 0. The background load below recomputes it once the messages are added.
                this.RefreshMessagesCommand.IsVisible = this.IsShowMoreMessage = 
                                                            (this.Messages.Count == _messageManager.DefaultMessageCount);

                // Rebuilt on each call so the detail panel is bound to the table just loaded.
                this.ChatDetailViewModel = new ChatDetailViewModel(this._localChatTable) { IsVisible = false };
                this.OnPropertyChanged(() => this.ChatDetailViewModel);

                this.ShowChatDetailCommand = new RelayCommand(() =>
                {
                    this.ChatDetailViewModel.IsVisible = true;
                });
                
                this.OnPropertyChanged(()=>this.ShowChatDetailCommand);

                this._messageManager.ChatTableRemoved -= OnMessageManagerChatTableRemoved;
                this._messageManager.ChatTableRemoved += OnMessageManagerChatTableRemoved;

                this._contactsManager.DeleteFriendReceived -= OnContactsManagerDeleteFriendReceived;
                this._contactsManager.DeleteFriendReceived += OnContactsManagerDeleteFriendReceived;
            }

            // Captured so the background load keeps working on the table and collection current at
            // this moment, even if ChangeChatTable replaces them first.
            var loadingTable = this._localChatTable;
            var loadingMessages = this.Messages;
            // Not awaited, so Initialize returns before any message appears. IsBusy covers the
            // load, and every UI change goes through MainDispatcher.
            Task.Run(async () =>
            {
                Logger.WriteLineDebug("ChatTablePageViewModel LoadLocalData begin");
                try
                {
                    this._platformManager.MainDispatcher.Invoke(() => { IsBusy = true; });

                    var watch = new Stopwatch();
                    watch.Start();

                    // A null second argument asks for the latest messages. CreateMessage runs on
                    // this worker thread and null results (unknown senders) are dropped. An
                    // unknown category throws there, which skips the read-status update and the
                    // adding, and is only logged.
                    var messages = this._messageManager.GetLastMessages(loadingTable.Id, null)
                                                .Select(CreateMessage)
                                                .Where(m => m != null)
                                                .ToList();

                    // Marks the table's messages read and returns how many were unread, for the
                    // counter decrease below.
                    var unreadMessageCount = this._messageManager.UpdateMessageToReadStatus(loadingTable.Id);

                    watch.Stop();
                    // Pads the load to about 300 ms. A load of 120 ms waits 180 ms more; one of
                    // 350 ms gives -50 and no wait.
                    var delayTime = (int)(300L - watch.ElapsedMilliseconds);
                    if (delayTime > 0)
                    {
                        await Task.Delay(delayTime); // Prevent the first frame flash
                    }

                    if (messages.Count > 0)
                    {
                        this._platformManager.MainDispatcher.Invoke(() =>
                        {
                            // Messages was replaced since the load began (a table switch or
                            // another Initialize), so these view models belong to an old table and
                            // are disposed instead of shown.
                            if (!ReferenceEquals(loadingMessages, this.Messages))
                            {
                                foreach (var message in messages)
                                {
                                    message.Dispose();
                                }
                                return;
                            }
                            foreach (var message in messages)
                            {
                                this.Messages.Add(message);
                            }
                            if (this._platformManager.LoginSource == LoginSource.PersonalComputer)
                            {
                                // Show-more is on only when exactly DefaultMessageCount messages
                                // were loaded. With a count of 20, loading 20 shows it and loading
                                // 13 hides it.
                                this.RefreshMessagesCommand.IsVisible = this.IsShowMoreMessage =
                                    (this.Messages.Count == _messageManager.DefaultMessageCount);
                            }
                        });
                    }

                    // Runs even when the results were discarded above or none were found, and uses
                    // the captured table id, not the current one.
                    if (unreadMessageCount > 0)
                    {
                        MessageCountCenter.Instance.Decrease(loadingTable.Id, unreadMessageCount);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"ChatTablePageViewModel Initialize Task add messages error:{ex}");
                }
                finally
                {
                    // Clears the busy state on success and after a logged error alike.
                    this._platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                }
                Logger.WriteLineDebug("ChatTablePageViewModel LoadLocalData end");
            });

            Logger.WriteLineDebug("ChatTablePageViewModel async  Initialize end");
        }

        /// <summary>
        /// Desktop only. The page closes itself when the deleted friend's id equals the table's
        /// MasterId.
        /// </summary>
        private void OnContactsManagerDeleteFriendReceived(object sender, string e)
        {
            if (e == this._localChatTable.MasterId)
            {
                OnClosedRequest();
            }
        }

        /// <summary>
        /// Desktop only. The page closes when the removed table is the one now shown.
        /// </summary>
        private void OnMessageManagerChatTableRemoved(object sender, string chatTableId)
        {
            if (chatTableId == this._chatTableId)
            {
                OnClosedRequest();
            }
        }

        #endregion

        public void HideChatMoreFeatureViewModel()
        {
            this.ChatMoreFeatureViewModel.IsVisible = false;
        }

        /// <summary>
        /// Leaving is refused only while an accepted live talk on this table is running and the
        /// user answers No. In every other path the page is disposed before true is returned, so
        /// calling this has the side effect of ending the page.
        /// </summary>
        public override bool CanLeave()
        {
            if (this._disposed)
            {
                return true;
            }

            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            if (this._liveTalkingManager.CurrentLiveTalking != null &&
                this._liveTalkingManager.CurrentLiveTalking.ChatTableId == this._chatTableId &&
                this._liveTalkingManager.CurrentLiveTalking.State == LiveTalkingState.Accepted)
            {
                var message = MessageBoxResult.No;
                // The Yes/No box is shown through MainDispatcher; message keeps No unless the
                // dialog returns something else.
                this._platformManager.MainDispatcher.Invoke(() =>
                {
                    message =
                        uiManager.ShowMessageBox("Warning",
                                                 "ChangeChatTableConfirmMsg",
                                                 MessageBoxButtonEnum.YesNo);
                });

                if (message == MessageBoxResult.Yes)
                {
                    // The live talk is cancelled before disposal so it does not outlive the page.
                    this.ChatLiveTalkingViewModel.CancelLiveTalking();
                    Dispose();
                    return true;
                }

                return false;
            }

            Dispose();
            return true;
        }

        #region Private Method
        private void OnMoreFeatureCommandExecute(object obj)
        {
            // The More button only toggles the panel; HideChatMoreFeatureViewModel is the explicit
            // way to close it.
            this.ChatMoreFeatureViewModel.IsVisible = !this.ChatMoreFeatureViewModel.IsVisible;
        }

        /// <summary>
        /// Handles message-manager batches of new messages. View models are built on the raising
        /// thread and added through AddMessage on MainDispatcher. If the first added item is
        /// already shown, the whole batch is ignored. An empty AddedItems makes First throw, which
        /// the catch logs.
        /// </summary>
        private void OnChatMessageCollectionChanged(object sender, ChatMessageCollectionChangedArgs e)
        {
            try
            {
                if (this.Messages == null)
                {
                    return;
                }

                if (this.Messages.Any(m => m.MessageId == e.AddedItems.First().Id))
                {
                    return;
                }

                foreach (var item in e.AddedItems)
                {
                    // Batches may hold messages for other tables; only the table now shown is
                    // taken.
                    if (item.TableId != this._chatTableId)
                    {
                        continue;
                    }

                    // Per-item duplicate check by message id, so one id is added once even when
                    // later items in a batch repeat it.
                    if (!this.Messages.Any(m => m.MessageId == item.Id))
                    {
                        var newChatMessage = this.CreateMessage(item);
                        if (newChatMessage != null)
                        {
                            this.AddMessage(newChatMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get chat messages error: {ex}");
            }
        }

        /// <summary>
        /// Maps a stored message to a view model by the category derived from its content. My and
        /// Self kinds need only the message. Other kinds also need the sender's member record for
        /// id, name and small avatar, and return null when the sender is not a member, which
        /// callers skip. Live and image view models are wired to this page's handlers.
        /// </summary>
        private ChatMessageBaseViewModel CreateMessage(LocalMessage message)
        {
            var category = _messageManager.GetMessageCategory(message.Content);
            switch (category)
            {
                case MessageCategory.MyAudio:
                    return new MyAudioMessageViewModel(message);
                case MessageCategory.SelfAudio:
                    return new SelfAudioMessageViewModel(message);
                case MessageCategory.MyExamRecord:
                    return new MyExamRecordMessageViewModel(message);
                case MessageCategory.MyLive:
                    var myLive = new MyLiveMessageViewModel(message);
                    // The handler stays attached for the view model's lifetime; nothing here
                    // detaches it.
                    myLive.PlayLive += OnPlayLive;
                    return myLive;
                case MessageCategory.MyText:
                    return new MyTextMessageViewModel(message);
                case MessageCategory.MyLiveTalking:
                    return new MyLiveTalkingMessageViewModel(message);
                case MessageCategory.MyImage:
                    var myImage = new MyImageMessageViewModel(message);
                    myImage.ImageTapped += OnImageTapped;
                    return myImage;
                case MessageCategory.SelfImage:
                    var selfImage = new SelfImageMessageViewModel(message);
                    selfImage.ImageTapped += OnImageTapped;
                    return selfImage;
                case MessageCategory.System:
                    // System messages are built from individual fields instead of the whole
                    // message.
                    return new SystemMessageViewModel(message.TableId, message.Id, message.UpdateTime, message.Content);
                case MessageCategory.OtherAudio:
                    // Sender lookup goes through GetLocalTableMember, which uses the current
                    // _chatTableId.
                    var localTableMemberA = GetLocalTableMember(message.SenderId);
                    if (localTableMemberA == null)
                    {
                        return null;
                    }
                    return new OtherAudioMessageViewModel(message,
                                                              localTableMemberA.MemberId,
                                                              localTableMemberA.MemberName,
                                                              localTableMemberA.DisplaySmallAvatar);
                case MessageCategory.OtherExamRecord:
                    var localTableMemberE = GetLocalTableMember(message.SenderId);
                    if (localTableMemberE == null)
                    {
                        return null;
                    }
                    return new OtherExamRecordMessageViewModel(message,
                                                                   localTableMemberE.MemberId,
                                                                   localTableMemberE.MemberName,
                                                                   localTableMemberE.DisplaySmallAvatar);
                case MessageCategory.OtherLive:
                    var localTableMemberL = GetLocalTableMember(message.SenderId);
                    if (localTableMemberL == null)
                    {
                        return null;
                    }
                    var otherLive = new OtherLiveMessageViewModel(message,
                                                                  localTableMemberL.MemberId,
                                                                  localTableMemberL.MemberName,
                                                                  localTableMemberL.DisplaySmallAvatar);
                    otherLive.PlayLive += OnPlayLive;
                    return otherLive;
                case MessageCategory.OtherText:
                    var localTableMemberT = GetLocalTableMember(message.SenderId);
                    if (localTableMemberT == null)
                    {
                        return null;
                    }
                    return new OtherTextMessageViewModel(message,
                                                             localTableMemberT.MemberId,
                                                             localTableMemberT.MemberName,
                                                             localTableMemberT.DisplaySmallAvatar);
                case MessageCategory.OtherImage:
                    var localTableMemberI = GetLocalTableMember(message.SenderId);
                    if (localTableMemberI == null)
                    {
                        return null;
                    }
                    var otherImage = new OtherImageMessageViewModel(message,
                                                                        localTableMemberI.MemberId,
                                                                        localTableMemberI.MemberName,
                                                                        localTableMemberI.DisplaySmallAvatar);
                    otherImage.ImageTapped += OnImageTapped;
                    return otherImage;
                case MessageCategory.OtherLiveTalking:
                    var localTableMemberIT = GetLocalTableMember(message.SenderId);
                    if (localTableMemberIT == null)
                    {
                        return null;
                    }
                    return new OtherLiveTalkingMessageViewModel(message,
                                                                    localTableMemberIT.MemberId,
                                                                    localTableMemberIT.MemberName,
                                                                    localTableMemberIT.DisplaySmallAvatar);
                default:
                    // An unmatched category throws. The initial load and the batch handler log it
                    // and stop; the refresh command logs it and stops inserting.
                    throw new ArgumentException("Message type not match.");
            }
        }

        /// <summary>
        /// async void event handler, so the catch is what keeps failures from escaping; they are
        /// logged at info level. The panel is expanded before playback starts, and senders that are
        /// not live messages are ignored.
        /// </summary>
        private async void OnPlayLive(object sender, EventArgs e)
        {
            try
            {
                if (sender is ILiveMessageViewModel liveMessage)
                {
                    this.ChatLiveTalkingViewModel.IsExpanded = true;
                    await this.ChatLiveTalkingViewModel.TerminalLive.PlayLive(liveMessage);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineInfo($"ChatTablePageViewModel error:{ex}");
            }
        }

        /// <summary>
        /// Opens the image viewer over every image message in list order, starting at the tapped
        /// one. With three images and the second tapped, the list holds three and the second's full
        /// image is the start. An unmatched sender leaves the start null and may leave the list
        /// empty, and the page opens anyway.
        /// </summary>
        private async void OnImageTapped(object sender, EventArgs e)
        {
            var imageList = new List<IFullImageViewModel>();
            IFullImageViewModel orginImage = null;
            if (sender is ChatMessageBaseViewModel tapMessage)
            {
                foreach (var m in this.Messages?.Where(m => m is IImageMessageViewModel))
                {
                    var s = (IImageMessageViewModel)m;
                    var fullImage = s.CreateFullImage();
                    if (tapMessage == s)
                    {
                        orginImage = fullImage;
                    }
                    imageList.Add(fullImage);
                }
            }
            var pageViewModel = new ImageDisplayPageViewModel(imageList, orginImage);
            await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IImageDisplayPageViewModel>(pageViewModel);
        }

        /// <summary>
        /// Looks up the member in the table now shown, whichever table the message came from.
        /// </summary>
        private LocalTableMember GetLocalTableMember(string memberId)
        {
            return this._messageManager.GetTableMember(this._chatTableId, memberId);
        }

        /// <summary>
        /// Loads messages older than the first entry's Time and inserts them at the top. With no
        /// messages, or a null Time, nothing is fetched, but IsLoading still goes true and back to
        /// false. It runs on the calling thread and inserts directly, without MainDispatcher.
        /// </summary>
        private void OnRefreshMessageCommandExecute(object obj)
        {
            IsLoading = true;
            try
            {
                var earliestMessageTime = this.Messages?.FirstOrDefault()?.Time;
                if (earliestMessageTime != null)
                {
                    var addedItems = this._messageManager.GetLastMessages(this._chatTableId, earliestMessageTime).ToList();
                    // Show-more stays on only for a non-empty batch that is a whole multiple of
                    // DefaultMessageCount. With 20, a batch of 20 or 40 keeps it and 7 or 0 hides
                    // it. A DefaultMessageCount of 0 with a non-empty batch makes the modulo
                    // throw, which the catch logs.
                    IsShowMoreMessage = this.RefreshMessagesCommand.IsVisible = addedItems.Count > 0 && (addedItems.Count % this._messageManager.DefaultMessageCount) == 0;
                    var insertIndex = 0;
                    for (int i = 0; i < addedItems.Count; i++)
                    {
                        // Older messages go in at the top in the order returned, so
                        // GetLastMessages must return them oldest first for Messages to stay in
                        // time order. Null results from CreateMessage are skipped, as in the
                        // initial load.
                        var olderMessage = CreateMessage(addedItems.ElementAt(i));
                        if (olderMessage != null)
                        {
                            this.Messages.Insert(insertIndex++, olderMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Refresh chat message failed {ex}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Sends only text that is not null, empty or whitespace, but sends it untrimmed. Clearing
        /// EditingText afterwards swaps the Send and More buttons back when they are not fixed.
        /// </summary>
        private void OnSendTextMessageCommandExecute(object obj)
        {
            if (!string.IsNullOrEmpty(EditingText) && !string.IsNullOrEmpty(EditingText.Trim()))
            {
                IsBusy = true;
                var message = EditingText;
                this._messageManager.SendMessage(new TextMessageParameter(IdHelper.Generate<string>(), this._chatTableId, message));
                EditingText = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Marshals the add onto the UI thread, since OnChatMessageCollectionChanged may run
        /// elsewhere; a failed add is logged and dropped.
        /// </summary>
        private void AddMessage(ChatMessageBaseViewModel message)
        {
            this._platformManager.MainDispatcher.Invoke(() =>
            {
                try
                {
                    this.Messages.Add(message);
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Add chat message failed {ex}");
                }
            });
        }

        /// <summary>
        /// Runs its teardown once, guarded by _disposed, which CanLeave and IsDisposed also read.
        /// On desktop it first requests closing when the manager still watches this table. It then
        /// detaches every handler, disposes child and message view models, and resets the manager's
        /// watched table whatever table it now holds.
        /// </summary>
        protected override void DoDispose()
        {
            if (!this._disposed)
            {
                if (this._platformManager.LoginSource == LoginSource.PersonalComputer && this._messageManager.CurrentTableId == this._chatTableId)
                {
                    OnClosedRequest();
                }
                this.ChatMoreFeatureViewModel.Dispose();
                this.ChatLiveTalkingViewModel.IsVisibleChanged -= OnChatLiveTalkingVisibleChanged;
                TerminalListViewModel.TerminalSelected -= OnLive;
                this.ChatLiveTalkingViewModel.Dispose();
                IsVisible = false;
                this._contactsManager.ContactInfoUpdated -= OnContactInfoUpdated;
                this._messageManager.ChatMessageCollectionChanged -= OnChatMessageCollectionChanged;
                this._messageManager.ChatTableRemoved -= OnMessageManagerChatTableRemoved;
                this._contactsManager.DeleteFriendReceived -= OnContactsManagerDeleteFriendReceived;
                // Messages are disposed here but removed from the collection on MainDispatcher,
                // since the collection may be bound to the UI.
                foreach (var message in Messages)
                {
                    message.Dispose();
                }
                this._platformManager.MainDispatcher.Invoke(() => { this.Messages.Clear(); });
                this._messageManager.CurrentTableId = string.Empty;
                this._messageManager.WatchingChatTable = null;
                this._disposed = true;
            }
        }
        #endregion

        #region IDisposable Interface
        /// <summary>
        /// Reports the same flag DoDispose sets; once true, CanLeave returns true without any
        /// checks.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this._disposed;
            }
        }
        #endregion
    }
}
