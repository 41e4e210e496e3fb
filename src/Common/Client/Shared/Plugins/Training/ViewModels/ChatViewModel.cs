/*
 * Keeps the message list of one chat table in step with the message manager: locally stored
 * messages, live additions and older pages are each turned into a message view model chosen by
 * category. The constructor makes this table the manager's current and watched table and
 * subscribes to ChatMessageCollectionChanged; InitLocalMessage must then be called to load the
 * latest local messages and mark them read. Incoming events are filtered by table id and
 * deduplicated by message id, and appends go through the main dispatcher. DoDispose undoes the
 * constructor's registration and subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.Albume;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels {
	/// <summary>
	/// Chat view model.
	/// </summary>
	internal class ChatViewModel : BasePageViewModel, IChatTablePageViewModel {
		readonly string _chatTableId;
		readonly IMessageManager _messageManager;
		readonly IPlatformManager _platformManager;
		string _title;
		string _editingText;
		bool _isLoading;
		bool _hasNewMessage;
		bool _isExtendChatViewVisible;

		/// <summary>
		/// 发送文本消息命令。
		/// </summary>
		/// <value>The send text message command.</value>
		public ButtonCommand SendTextMessageCommand {
			get;
		}

		/// <summary>
		/// 更新消息命令。
		/// </summary>
		/// <value>The update message command.</value>
		public ButtonCommand RefreshMessagesCommand {
			get;
		}

		/// <summary>
		/// 判断是否正在刷新
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public bool IsLoading {
			get {
				return _isLoading;
			}
			set {
				if (_isLoading != value) {
					_isLoading = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// 消息集合。
		/// </summary>
		/// <value>The messages.</value>
		public ObservableCollection<ChatMessageBaseViewModel> Messages {
			get;
		}

		/// <summary>
		/// 群名。
		/// </summary>
		/// <value>The title.</value>
		public string Title {
			get {
				return _title;
			}
			set {
				if (_title != value) {
					_title = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// 输入框文本。
		/// </summary>
		/// <value>The editing text.</value>
		public string EditingText {
			get {
				return _editingText;
			}
			set {
				if (_editingText != value) {
					_editingText = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id {
			get {
				return _chatTableId;
			}
		}

		/// <summary>
		/// 桌面端使用群详情。
		/// </summary>
		/// <value>The chat detail view model.</value>
		public ChatDetailViewModel ChatDetailViewModel {
			get;
		}

		/// <summary>
		/// 显示chat详情。
		/// </summary>
		/// <value>The show chat detail command.</value>
		public ICommand ShowChatDetailCommand {
			get;
		}

		/// <summary>
		/// 是否有最新消息。
		/// </summary>
		public bool HasNewMessage {
			get => _hasNewMessage;
			set {
				if (_hasNewMessage != value) {
					_hasNewMessage = value;
					OnPropertyChanged(() => HasNewMessage);
				}
			}
		}

		/// <summary>
		/// 是否显示扩展显示状态指示器。
		/// </summary>
		public bool IsExtentChatViewIndicatorVisible {
			// Plain auto-property with no change notification; on desktop it only gates whether
			// HasNewMessage can become true.
			get; set;
		}

		/// <summary>
		/// 是否显示扩展聊天窗口。
		/// </summary>
		public bool IsExtendChatViewVisible {
			get {
				return _isExtendChatViewVisible;
			}
			// Raises no PropertyChanged itself; opening the extended view clears the new-message
			// indicator, while closing it leaves the indicator as it is.
			set {
				if (_isExtendChatViewVisible != value) {
					_isExtendChatViewVisible = value;
					if (_isExtendChatViewVisible) {
						HasNewMessage = false;
					}
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChatViewModel"/> class.
		/// </summary>
		/// <param name="chatTable">Chat table.</param>
		public ChatViewModel(LocalChatTable chatTable) {
			// Course chats get no detail view model, so ShowChatDetailCommand does nothing for them.
			if (!chatTable.IsCourse) {
				ChatDetailViewModel = new miviVel.Common.Client.Shared.Plugins.Community.ViewModels.ChatDetailViewModel(chatTable) { IsVisible = false };
			}
			Title = chatTable.Name;
			_platformManager = AppManager.Instance.GetManager<IPlatformManager>();
			_messageManager = AppManager.Instance.GetManager<IMessageManager>();
			_messageManager.ChatMessageCollectionChanged += OnChatMessageCollectionChanged;
			_chatTableId = chatTable.Id;
			SendTextMessageCommand = new ButtonCommand(OnSendTextMessageCommandExecute, "Send");
			RefreshMessagesCommand = new ButtonCommand(OnRefreshMessageCommandExecute, "ShowMoreMessage");
			ShowChatDetailCommand = new RelayCommand(() => {
				if (ChatDetailViewModel != null) {
					ChatDetailViewModel.IsVisible = true;
				}
			});
			Messages = new ObservableCollection<ChatMessageBaseViewModel>();
			_messageManager.CurrentTableId = _chatTableId;
			_messageManager.WatchingChatTable = chatTable;
			// Messages is still empty here, so this shows the button only when DefaultMessageCount
			// is 0; InitLocalMessage recomputes it once messages are loaded.
			RefreshMessagesCommand.IsVisible = Messages.Count == _messageManager.DefaultMessageCount;
		}

		/// <summary>
		/// Inits the local message.
		/// </summary>
		public async void InitLocalMessage() {
			//Get local messages
			var messages = _messageManager.GetLastMessages(_chatTableId).Select(CreateMessage);
			// Select is deferred, so CreateMessage runs in the loop below, after the read status
			// has been updated.
			await _messageManager.SetMessageToReadStatusAsync(_chatTableId);
			foreach (var message in messages) {
				AddMessage(message);
			}
			// The button shows only for an exactly full page: with DefaultMessageCount 20, 20
			// loaded messages show it and 13 hide it.
			RefreshMessagesCommand.IsVisible = Messages.Count == _messageManager.DefaultMessageCount;
		}

		/// <summary>
		/// Messages for other tables are skipped. HasRead is written onto the incoming
		/// LocalMessage: always true for non-desktop logins, and on desktop only while this page is
		/// visible.
		/// </summary>
		void OnChatMessageCollectionChanged(object sender, ChatMessageCollectionChangedArgs e) {
			foreach (var message in e.AddedItems) {
				if (message.TableId != _chatTableId) {
					continue;
				}
				message.HasRead = _platformManager.LoginSource != LoginSource.PersonalComputer || IsVisible;
				//若常规添加类消息不存在， 则添加
				if (!Messages.Any(m => m.MessageId == message.Id)) {
					var vm = CreateMessage(message);
					AddMessage(vm);
					//桌面端与ios区别
					if (_platformManager.LoginSource == LoginSource.PersonalComputer) {
						// This is an assignment, so a system or other-sender message sets the flag
						// (if the indicator is enabled and the extended view is closed), and a
						// later My or Self message resets it to false.
						HasNewMessage = IsExtentChatViewIndicatorVisible && !IsExtendChatViewVisible && (vm is SystemMessageViewModel
						|| vm is OtherAudioMessageViewModel || vm is OtherExamRecordMessageViewModel || vm is OtherTextMessageViewModel || vm is OtherImageMessageViewModel);
					}
				}
			}
		}

		/// <summary>
		/// The category is derived from the message content. Image variants subscribe to
		/// ImageTapped so taps open the gallery, and Other variants look up the sender's name and
		/// avatar for this table. Any category not listed throws ArgumentException, which the
		/// refresh path logs.
		/// </summary>
		ChatMessageBaseViewModel CreateMessage(LocalMessage message) {
			var category = _messageManager.GetMessageCategory(message.Content);
			switch (category) {
				case MessageCategory.MyAudio:
					return new MyAudioMessageViewModel(message);
				case MessageCategory.SelfAudio:
					return new SelfAudioMessageViewModel(message);
				case MessageCategory.MyExamRecord:
					return new MyExamRecordMessageViewModel(message);
				case MessageCategory.MyText:
					return new MyTextMessageViewModel(message);
				case MessageCategory.MyImage: {
						var myImageMessage = new MyImageMessageViewModel(message);
						myImageMessage.ImageTapped += OnImageTapped;
						return myImageMessage;
					}
				case MessageCategory.SelfImage: {
						var selfImageMessage = new SelfImageMessageViewModel(message);
						selfImageMessage.ImageTapped += OnImageTapped;
						return selfImageMessage;
					}
				case MessageCategory.System:
					// System messages are built from individual fields rather than from the
					// LocalMessage itself.
					return new SystemMessageViewModel(message.TableId, message.Id, message.UpdateTime, message.Content);
				case MessageCategory.OtherAudio: {
						var localTableMember = GetLocalTableMember(message.SenderId);
						return new OtherAudioMessageViewModel(message, localTableMember.MemberId, localTableMember.MemberName, localTableMember.DisplaySmallAvatar);
					}
				case MessageCategory.OtherExamRecord: {
						var localTableMember = GetLocalTableMember(message.SenderId);
						return new OtherExamRecordMessageViewModel(message, localTableMember.MemberId, localTableMember.MemberName, localTableMember.DisplaySmallAvatar);
					}
				case MessageCategory.OtherText: {
						var localTableMember = GetLocalTableMember(message.SenderId);
						return new OtherTextMessageViewModel(message, localTableMember.MemberId, localTableMember.MemberName, localTableMember.DisplaySmallAvatar);
					}
				case MessageCategory.OtherImage: {
						var localTableMember = GetLocalTableMember(message.SenderId);
						var otherImageViewModel = new OtherImageMessageViewModel(message, localTableMember.MemberId, localTableMember.MemberName, localTableMember.DisplaySmallAvatar);
						otherImageViewModel.ImageTapped += OnImageTapped;
						return otherImageViewModel;
					}
			}
			throw new ArgumentException("Message type not match.");
		}

		/// <summary>
		/// Builds a gallery from every image message currently in Messages, in list order, and
		/// marks the tapped one as current. If the sender is not a message view model, the page
		/// still opens with an empty list and no current image.
		/// </summary>
		async void OnImageTapped(object sender, EventArgs e) {
			var fullImages = new System.Collections.Generic.List<IFullImageViewModel>();
			IFullImageViewModel curFullImage = null;
			if (sender is ChatMessageBaseViewModel imageMessage) {
				// The where clause guarantees the cast in the foreach succeeds.
				foreach (IImageMessageViewModel message in (from m in Messages where m is IImageMessageViewModel select m)) {
					var fullImage = message.CreateFullImage();
					if (imageMessage == message) {
						curFullImage = fullImage;
					}
					fullImages.Add(fullImage);
				}
			}
			var fullImageViewModel = new ImageDisplayPageViewModel(fullImages, curFullImage);
			await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IImageDisplayPageViewModel>(fullImageViewModel);
		}

		LocalTableMember GetLocalTableMember(string memberId) {
			var member = _messageManager.GetTableMember(_chatTableId, memberId);
			return member;
		}

		/// <summary>
		/// Loads messages older than the first (oldest) item by passing its Time as the cutoff.
		/// With an empty list nothing is loaded, but IsLoading still toggles.
		/// </summary>
		void OnRefreshMessageCommandExecute(object obj) {
			IsLoading = true;
			try {
				var first = Messages.FirstOrDefault();
				if (first != null) {
					var localMessages = _messageManager.GetLastMessages(_chatTableId, first.Time).ToList();
					// The button stays visible only for a non-empty multiple of a page: with a
					// default of 20, 20 or 40 keep it, while 0 or 7 hide it.
					RefreshMessagesCommand.IsVisible = localMessages.Count > 0 && localMessages.Count % _messageManager.DefaultMessageCount == 0;
					for (var i = 0; i < localMessages.Count; i++) {
						// Inserting at index i keeps the returned order and places the whole block
						// before the existing messages. Unlike AddMessage, this runs on the
						// calling thread.
						Messages.Insert(i, CreateMessage(localMessages.ElementAt(i)));
					}
				}
			}
			catch (Exception ex) {
				Logger.WriteLineError($"Refresh chat message failed {ex}");
			}
			finally {
				IsLoading = false;
			}
		}

		void OnSendTextMessageCommandExecute(object obj) {
			// IsNullOrWhiteSpace alone already covers null and empty; whitespace-only input is not
			// sent and stays in the box.
			if (string.IsNullOrEmpty(EditingText) || string.IsNullOrWhiteSpace(EditingText)) {
				return;
			}
			var text = EditingText;
			// Each send gets a freshly generated id. Nothing is added to Messages here; the list
			// changes only through ChatMessageCollectionChanged or the load methods.
			_messageManager.SendMessage(new TextMessageParameter(IdHelper.Generate<string>(), _chatTableId, text));
			EditingText = string.Empty;
		}

		void AddMessage(ChatMessageBaseViewModel message) {
			// Marshals onto the main dispatcher so the ObservableCollection is changed on that
			// thread; failures are logged and not rethrown.
			_platformManager.MainDispatcher.Invoke(() => {
				try {
					Messages.Add(message);
				}
				catch (Exception ex) {
					Logger.WriteLineError($"ChatViewModel: Add chat message failed {ex}");
				}
			});
		}

		protected override void DoDispose() {
			if (_messageManager != null) {
				// Clearing the current and watched table and unsubscribing stops the manager from
				// routing messages to this disposed instance.
				_messageManager.CurrentTableId = string.Empty;
				_messageManager.WatchingChatTable = null;
				_messageManager.ChatMessageCollectionChanged -= OnChatMessageCollectionChanged;
			}
		}
	}
}
