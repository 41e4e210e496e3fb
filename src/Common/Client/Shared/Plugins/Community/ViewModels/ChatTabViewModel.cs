/*
 * Builds the chat list once from the locally stored chat tables, newest first, and seeds the
 * shared unread counter with each table's count of unread messages. It then keeps the list live
 * through three events. New messages from the message manager add any missing table, refresh a
 * cell's summary and move that cell to the top. Counter changes update one cell's badge and the
 * total, and a removed table drops its cell and sets its count to zero. Every change to ChatTables
 * goes through the main dispatcher, so the handlers may be raised on any thread; DoDispose must
 * run to detach them and dispose the cells.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The chat list: a cell a chat table, the latest first, each with its last message and its
    /// unread count. A message of a table not listed yet brings the table in; an unread message
    /// raises its table's count.
    /// </summary>
    public class ChatTabViewModel : ViewModel
    {
        private readonly IMessageManager _messageManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;
        /// <summary>
        /// Set by the cells through the two callbacks that CreateCell hands to each of them.
        /// </summary>
        private bool _isBusy;

        public ObservableCollection<ChatTabCellViewModel> ChatTables { get; } = new ObservableCollection<ChatTabCellViewModel>();

        /// <summary>
        /// Read straight from the shared counter; OnCountChanged raises the change notification for
        /// it, this getter does not.
        /// </summary>
        public int UnreadCount => MessageCountCenter.Instance.TotalCount;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Only a real change raises PropertyChanged, so several cells setting IsBusy =
                // true in a row notify once.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public ChatTabViewModel()
        {
            _messageManager = AppManager.Instance.GetManager<IMessageManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // Ordering by LastUpdateTime descending puts the latest table at index 0, the same
            // newest-first rule the message handler keeps with Insert(0) and Move(..., 0).
            foreach (var chatTable in _localDataManager.GetAll<LocalChatTable>().OrderByDescending(t => t.LastUpdateTime).ToList())
            {
                // Members are attached before the cell is built, so CreateCell receives the table
                // with its members.
                chatTable.TableMembers = _messageManager.GetMemebersById(chatTable.Id);
                ChatTables.Add(CreateCell(chatTable));
                // Counts the stored messages of this table not yet read; for example, three unread
                // messages for a table set its count to 3, so UnreadCount starts from the stored
                // data.
                var unread = _localDataManager.GetMany<LocalMessage>(m => m.TableId == chatTable.Id && !m.HasRead).Count();
                MessageCountCenter.Instance.Set(chatTable.Id, unread);
            }
            // Handlers are attached only after the initial fill, so no event is handled while the
            // list is still being built.
            MessageCountCenter.Instance.CountChanged += OnCountChanged;
            _messageManager.ChatMessageCollectionChanged += OnChatMessageCollectionChanged;
            _messageManager.ChatTableRemoved += OnChatTableRemoved;
        }

        private ChatTabCellViewModel CreateCell(LocalChatTable chatTable)
        {
            // The two callbacks let a cell turn this page's IsBusy on and off; the cell's badge
            // starts from the counter's current value for its table.
            return new ChatTabCellViewModel(chatTable, () => IsBusy = true, () => IsBusy = false)
            {
                MessageCount = MessageCountCenter.Instance.GetCount(chatTable.Id)
            };
        }

        /// <summary>
        /// An async void event handler. Each message is handled inside its own try, so one failing
        /// message is logged and the loop goes on with the rest.
        /// </summary>
        private async void OnChatMessageCollectionChanged(object sender, ChatMessageCollectionChangedArgs e)
        {
            foreach (var message in e.AddedItems)
            {
                try
                {
                    // A message for a table with no cell first needs that table created. A null
                    // result skips the message entirely, including its unread count.
                    if (ChatTables.All(c => c.ChatTable.Id != message.TableId))
                    {
                        var chatTable = await _messageManager.CreateChatTableAsync(message.TableId);
                        if (chatTable == null)
                        {
                            continue;
                        }
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            // Checked again on the dispatcher, because during the await another
                            // message for the same table may already have inserted the cell.
                            if (ChatTables.All(c => c.ChatTable.Id != chatTable.Id))
                            {
                                ChatTables.Insert(0, CreateCell(chatTable));
                            }
                        });
                    }
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        // First relies on the cell existing, either from before or from the insert
                        // above; if it does not, the exception is caught and logged below.
                        var cell = ChatTables.First(c => c.ChatTable.Id == message.TableId);
                        cell.UpdateSummary(message);
                        // Moving the cell to index 0 keeps the newest-first order; for example, a
                        // message for the cell at index 4 moves it to the top and shifts indexes 0
                        // to 3 down by one.
                        ChatTables.Move(ChatTables.IndexOf(cell), 0);
                    });
                    // Only unread messages raise the count; the badge follows when the counter
                    // raises CountChanged.
                    if (!message.HasRead)
                    {
                        MessageCountCenter.Instance.Increase(message.TableId, 1);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Update chat list failed: {ex}");
                }
            }
        }

        /// <summary>
        /// Refreshes the badge of the matching cell from the counter. UnreadCount is raised in
        /// every case, because the total can change even when no cell shows the table.
        /// </summary>
        private void OnCountChanged(object sender, string tableId)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                var cell = ChatTables.FirstOrDefault(c => c.ChatTable.Id == tableId);
                if (cell != null)
                {
                    cell.MessageCount = MessageCountCenter.Instance.GetCount(tableId);
                }
                OnPropertyChanged(nameof(UnreadCount));
            });
        }

        private void OnChatTableRemoved(object sender, string tableId)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                var cell = ChatTables.FirstOrDefault(c => c.ChatTable.Id == tableId);
                if (cell != null)
                {
                    ChatTables.Remove(cell);
                    cell.Dispose();
                }
            });
            // The count is cleared whether or not a cell was found, so a removed table no longer
            // adds to UnreadCount.
            MessageCountCenter.Instance.Set(tableId, 0);
        }

        /// <summary>
        /// Detaches from the counter singleton and the message manager so their events no longer
        /// reach this page, then disposes every cell.
        /// </summary>
        protected override void DoDispose()
        {
            MessageCountCenter.Instance.CountChanged -= OnCountChanged;
            _messageManager.ChatMessageCollectionChanged -= OnChatMessageCollectionChanged;
            _messageManager.ChatTableRemoved -= OnChatTableRemoved;
            foreach (var cell in ChatTables)
            {
                cell.Dispose();
            }
        }
    }
}
