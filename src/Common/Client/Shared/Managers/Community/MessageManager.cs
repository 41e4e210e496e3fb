/*
 * Stores chat tables, their members and their messages through ILocalDataManager. They arrive from
 * the message center's ChatTableCreated and ChatMessageReceived events and from this account's own
 * sends. Every new message passes through AddMessage, which stores it, moves its table's
 * LastUpdateTime and raises ChatMessageCollectionChanged. A send is stored first as Sending; a
 * background task then records the server's status and raises MessageSended with the transfer id.
 * At start-up, LoadDataBeforeShowMainPage marks interrupted sends failed and
 * LoadDataAfterShowMainPage drops the tables the server rejects. For one-to-one chats,
 * IContactsManager is asked for an existing table before a new one is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// Keeps the chat tables and messages of the signed-in account locally and sends messages
    /// through the message center. A message content is "KIND:payload"; messages of this account
    /// are kept with "SEND" before it and local-only media with "SELF", which is how
    /// GetMessageCategory tells mine from others' by the content alone.
    /// </summary>
    public class MessageManager : ClientManager, IMessageManager
    {
        private const string SendPrefix = "SEND";
        private const string SelfPrefix = "SELF";

        /// <summary>
        /// Each key ends in a colon, so no key is a prefix of another; LIVE: does not match
        /// LIVETALKING:, and the order of lookup does not matter.
        /// </summary>
        private static readonly Dictionary<string, MessageCategory[]> Categories = new Dictionary<string, MessageCategory[]>
        {
            // Other, my and local-only category of each kind; System stands for "none".
            { "TEXT:", new[] { MessageCategory.OtherText, MessageCategory.MyText, MessageCategory.System } },
            { "AUDIO:", new[] { MessageCategory.OtherAudio, MessageCategory.MyAudio, MessageCategory.SelfAudio } },
            { "IMAGE:", new[] { MessageCategory.OtherImage, MessageCategory.MyImage, MessageCategory.SelfImage } },
            { "EXAMRECORD:", new[] { MessageCategory.OtherExamRecord, MessageCategory.MyExamRecord, MessageCategory.System } },
            { "LIVETALKING:", new[] { MessageCategory.OtherLiveTalking, MessageCategory.MyLiveTalking, MessageCategory.System } },
            { "LIVE:", new[] { MessageCategory.OtherLive, MessageCategory.MyLive, MessageCategory.System } }
        };

        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly ILocalDataManager _localDataManager;

        public event EventHandler<ChatMessageCollectionChangedArgs> ChatMessageCollectionChanged;

        public event EventHandler<string> ChatTableRemoved;

        public event EventHandler<MessageData> MessageSended;

        public string CurrentTableId { get; set; }

        public LocalChatTable WatchingChatTable { get; set; }

        /// <summary>
        /// The page size used by GetLastMessages.
        /// </summary>
        public int DefaultMessageCount { get; } = 20;

        public MessageManager()
        {
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _miviVelClientManager.MessageCenter.ChatTableCreated += OnChatTableCreated;
            _miviVelClientManager.MessageCenter.ChatMessageReceived += OnChatMessageReceived;
        }

        /// <summary>
        /// Messages still sending when the program last stopped did not go out.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            // Example: a message left at Sending is stored again as SendFail, so it does not show
            // as still going out.
            var unsent = _localDataManager.GetMany<LocalMessage>(m => m.Status == MessageStatus.Sending).ToList();
            unsent.ForEach(m => m.Status = MessageStatus.SendFail);
            _localDataManager.StoreMany(unsent);
        }

        /// <summary>
        /// Drops the chat tables the server no longer has for this account.
        /// </summary>
        public async void LoadDataAfterShowMainPage()
        {
            try
            {
                var tableIds = _localDataManager.GetAll<LocalChatTable>().Select(t => t.Id).ToList();
                // With nothing stored, the server is not asked.
                if (tableIds.Any())
                {
                    // Each table the server lists goes through RemoveChatTable, losing its
                    // messages and raising ChatTableRemoved.
                    var notAvailableIds = await _miviVelClientManager.MessageCenter.ValidateChatTablesAsync(tableIds);
                    foreach (var tableId in notAvailableIds)
                    {
                        RemoveChatTable(tableId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Validate chat tables error:{e}");
            }
        }

        public async Task<LocalChatTable> CreateChatTableAsync(string chatTableId)
        {
            // A table held locally is returned with its members, and the server is not asked.
            var chatTable = GetChatTable(chatTableId);
            if (chatTable != null)
            {
                return chatTable;
            }
            try
            {
                chatTable = await _miviVelClientManager.MessageCenter.GetChatTableAsync(chatTableId);
                if (chatTable != null)
                {
                    StoreChatTable(chatTable);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get chat table {chatTableId} error:{e}");
            }
            return chatTable;
        }

        public LocalChatTable CreateGroupChat(GroupDetail groupDetail)
        {
            // An existing table keeps its name and flags; only its members are replaced by the
            // group's.
            var chatTable = GetChatTable(groupDetail.Id) ?? new LocalChatTable
            {
                Id = groupDetail.Id,
                Name = groupDetail.Name,
                IsGroup = true,
                MasterId = groupDetail.Creator?.Id,
                LastUpdateTime = DateTime.UtcNow
            };
            chatTable.TableMembers = groupDetail.Members;
            StoreChatTable(chatTable);
            return chatTable;
        }

        public async Task<CreateChatTableResult> CreateOneToOneChatAsync(LocalUserAddress contact)
        {
            // The lookup is by the friend's membership in local tables, so a table already held is
            // reused.
            var chatTable = AppManager.Instance.GetManager<IContactsManager>().GetChatTablebyfriendId(contact.Id);
            if (chatTable != null)
            {
                return new CreateChatTableResult(CreateChatTableStatus.Success, chatTable);
            }
            try
            {
                var result = await _miviVelClientManager.MessageCenter.CreateChatTableAsync(contact.Id);
                if (result.CreateChatTableStatus == CreateChatTableStatus.Success)
                {
                    StoreChatTable(result.ChatTable);
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Create chat with {contact.Id} error:{e}");
            }
            return new CreateChatTableResult(CreateChatTableStatus.Fail);
        }

        /// <summary>
        /// The last DefaultMessageCount messages of the table, oldest first; with earliestTime
        /// only those before it, to page back through the history.
        /// </summary>
        public IEnumerable<LocalMessage> GetLastMessages(string tableId, DateTime? earliestTime = null)
        {
            // Example: of 50 stored messages with no earliestTime, the 20 newest are taken and
            // then reversed, so the oldest of those 20 comes first.
            return _localDataManager.GetMany<LocalMessage>(m => m.TableId == tableId)
                                    .Where(m => earliestTime == null || m.UpdateTime < earliestTime.Value)
                                    .OrderByDescending(m => m.UpdateTime)
                                    .Take(DefaultMessageCount)
                                    .Reverse()
                                    .ToList();
        }

        public IEnumerable<LocalTableMember> GetMemebersById(string tableId)
        {
            return _localDataManager.GetMany<LocalTableMember>(m => m.TableId == tableId && !m.IsRemoved).ToList();
        }

        /// <summary>
        /// Also finds members who left, so their old messages keep a name.
        /// </summary>
        public LocalTableMember GetTableMember(string tableId, string memberId)
        {
            return _localDataManager.GetMany<LocalTableMember>(m => m.TableId == tableId && m.MemberId == memberId).FirstOrDefault();
        }

        public MessageCategory GetMessageCategory(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return MessageCategory.System;
            }
            // Example: "SENDIMAGE:x" takes column 1 with body "IMAGE:x" and so gives MyImage,
            // while "SELFTEXT:x" lands on column 2 of TEXT and gives System.
            var column = 0;
            var body = content;
            if (content.StartsWith(SendPrefix))
            {
                column = 1;
                body = content.Substring(SendPrefix.Length);
            }
            else if (content.StartsWith(SelfPrefix))
            {
                column = 2;
                body = content.Substring(SelfPrefix.Length);
            }
            var kind = Categories.Keys.FirstOrDefault(body.StartsWith);
            return kind == null ? MessageCategory.System : Categories[kind][column];
        }

        /// <summary>
        /// Text shows itself; any other kind shows its translated name in brackets.
        /// </summary>
        public string GetMessageSummary(string content)
        {
            var category = GetMessageCategory(content);
            switch (category)
            {
                case MessageCategory.OtherText:
                case MessageCategory.MyText:
                    // Everything after the first colon is kept, so "SENDTEXT:a:b" shows "a:b".
                    return content.Substring(content.IndexOf(':') + 1);
                case MessageCategory.System:
                    // Content of no known kind is shown as it stands, and null becomes empty.
                    return content ?? string.Empty;
                default:
                    // Example: MyExamRecord becomes "ExamRecord" before it is translated.
                    var kind = category.ToString().Replace("Other", string.Empty).Replace("My", string.Empty).Replace("Self", string.Empty);
                    return $"[{TranslateHelper.Translate(kind)}]";
            }
        }

        public MessageInfo GetMessageInfo(string tableId)
        {
            var lastMessage = _localDataManager.GetMany<LocalMessage>(m => m.TableId == tableId)
                                               .OrderByDescending(m => m.UpdateTime)
                                               .FirstOrDefault();
            if (lastMessage == null)
            {
                // With no messages, the time is the table's LastUpdateTime, or the current time
                // when the table is unknown.
                return new MessageInfo(string.Empty, GetChatTable(tableId)?.LastUpdateTime ?? DateTime.UtcNow);
            }
            return new MessageInfo(GetMessageSummary(lastMessage.Content), lastMessage.UpdateTime);
        }

        /// <summary>
        /// Removes the table from the chat list; its messages go too unless deleteMessages is
        /// false.
        /// </summary>
        public void RemoveChatTable(string chatTableId, bool deleteMessages = true)
        {
            // The table's member rows stay in storage.
            _localDataManager.Delete<LocalChatTable>(chatTableId);
            if (deleteMessages)
            {
                _localDataManager.Delete<LocalMessage>(m => m.TableId == chatTableId);
            }
            // Fires even when no table with this id was stored.
            ChatTableRemoved?.Invoke(this, chatTableId);
        }

        public void UpdateChatTableName(string tableId, string name)
        {
            var chatTable = _localDataManager.Get<LocalChatTable>(tableId);
            if (chatTable != null)
            {
                chatTable.Name = name;
                _localDataManager.Store(chatTable);
            }
        }

        public string SendMessage(IMessageContentParameter parameter)
        {
            return Send(parameter.TableId, parameter.MessageId, parameter.Content);
        }

        /// <summary>
        /// A group's chat table has the group's id; a contact's is the one-to-one table with
        /// them, made when there is none yet.
        /// </summary>
        public async void ShareMessage(ShareContext shareContext)
        {
            try
            {
                var target = shareContext.SharedTarget;
                var tableId = target.Id;
                // Any target that is not a group address is treated as a user.
                if (!(target is LocalGroupAddress))
                {
                    // Only the id is set on this address, which is all the one-to-one lookup and
                    // request use.
                    var result = await CreateOneToOneChatAsync(new LocalUserAddress { Id = target.Id });
                    if (result.CreateChatTableStatus != CreateChatTableStatus.Success)
                    {
                        Logger.WriteLineWarn($"Share to {target.Id} failed: {result.CreateChatTableStatus}");
                        return;
                    }
                    tableId = result.ChatTable.Id;
                }
                // A fresh message id is made; the transfer id that Send returns is not kept here.
                Send(tableId, IdHelper.Generate<string>(), shareContext.Parameter.Content);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Share message error:{e}");
            }
        }

        /// <summary>
        /// Returns how many messages of the table were unread.
        /// </summary>
        public int UpdateMessageToReadStatus(string tableId)
        {
            // Example: three unread messages are stored as read and 3 is returned;
            // MessageCountCenter is not updated here.
            var unread = _localDataManager.GetMany<LocalMessage>(m => m.TableId == tableId && !m.HasRead).ToList();
            unread.ForEach(m => m.HasRead = true);
            _localDataManager.StoreMany(unread);
            return unread.Count;
        }

        public async Task SetMessageToReadStatusAsync(string tableId)
        {
            await Task.Run(() => UpdateMessageToReadStatus(tableId));
        }

        private string Send(string tableId, string messageId, string content)
        {
            // The transfer id is separate from the message id and is returned so the caller can
            // match it to MessageSended.
            var transferId = IdHelper.Generate<string>();
            // The stored copy carries the SEND prefix so it counts as this account's own, and it
            // is marked read.
            var message = new LocalMessage
            {
                Id = messageId,
                TableId = tableId,
                SenderId = _localDataManager.AccountId,
                Content = SendPrefix + content,
                UpdateTime = DateTime.UtcNow,
                TransferId = transferId,
                Status = MessageStatus.Sending,
                HasRead = true
            };
            // The message is stored and announced before the server has seen it.
            AddMessage(message);
            // Runs in the background; the transfer id returns without waiting for the send.
            Task.Run(async () =>
            {
                var status = MessageStatus.SendFail;
                try
                {
                    // The server receives the content without the SEND prefix.
                    status = await _miviVelClientManager.MessageCenter.SendMessageAsync(tableId, messageId, content);
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Send message {messageId} error:{e}");
                }
                // The same instance that AddMessage stored is updated and stored again, and a
                // thrown send leaves it SendFail.
                message.Status = status;
                _localDataManager.Store(message);
                MessageSended?.Invoke(this, new MessageData(transferId, status));
            });
            return transferId;
        }

        private void OnChatMessageReceived(object sender, ChatMessage e)
        {
            // This account's own messages echoed back by the server get the SEND prefix, so they
            // count as its own; content that already has it is left alone. A message counts as
            // read when it is this account's own or when its table is the open one.
            var content = e.IsFromSelf && !e.Content.StartsWith(SendPrefix) ? SendPrefix + e.Content : e.Content;
            AddMessage(new LocalMessage
            {
                Id = e.Id,
                TableId = e.TableId,
                SenderId = e.SenderId,
                Content = content,
                UpdateTime = e.Time,
                Status = MessageStatus.SendSuccess,
                HasRead = e.IsFromSelf || e.TableId == CurrentTableId
            });
        }

        private void OnChatTableCreated(object sender, LocalChatTable e)
        {
            var existing = _localDataManager.Get<LocalChatTable>(e.Id);
            if (existing != null)
            {
                // A table announced again keeps its local last-update time instead of the incoming
                // one.
                e.LastUpdateTime = existing.LastUpdateTime;
            }
            _localDataManager.Store(e);
        }

        private void AddMessage(LocalMessage message)
        {
            _localDataManager.Store(message);
            var chatTable = _localDataManager.Get<LocalChatTable>(message.TableId);
            if (chatTable != null)
            {
                // The table takes this message's time as its last update.
                chatTable.LastUpdateTime = message.UpdateTime;
                _localDataManager.Store(chatTable);
            }
            else
            {
                // A message of a table not known here yet brings its table in from the server.
                CreateChatTableAsync(message.TableId);
            }
            ChatMessageCollectionChanged?.Invoke(this, new ChatMessageCollectionChangedArgs(new List<LocalMessage> { message }));
        }

        private LocalChatTable GetChatTable(string chatTableId)
        {
            var chatTable = _localDataManager.Get<LocalChatTable>(chatTableId);
            if (chatTable != null)
            {
                // Members are attached from storage, so callers get the table together with its
                // member list.
                chatTable.TableMembers = GetMemebersById(chatTableId);
            }
            return chatTable;
        }

        /// <summary>
        /// The table's member rows are replaced by the ones it carries.
        /// </summary>
        private void StoreChatTable(LocalChatTable chatTable)
        {
            _localDataManager.Store(chatTable);
            // Null members leave the stored rows untouched. Otherwise all rows of the table are
            // deleted and the carried ones stored, so members missing from the list disappear.
            if (chatTable.TableMembers != null)
            {
                _localDataManager.Delete<LocalTableMember>(m => m.TableId == chatTable.Id);
                _localDataManager.StoreMany(chatTable.TableMembers.ToList());
            }
        }

        protected override void OnDisposeManagedResource()
        {
            // Detaches the two handlers that the constructor attached.
            _miviVelClientManager.MessageCenter.ChatTableCreated -= OnChatTableCreated;
            _miviVelClientManager.MessageCenter.ChatMessageReceived -= OnChatMessageReceived;
        }
    }
}
