using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The chat tables of the signed-in account and their messages, kept locally and sent
    /// through the message center.
    /// </summary>
    public interface IMessageManager : IClientManager, ILoadDataBeforeShowMainPageManager
    {
        event EventHandler<ChatMessageCollectionChangedArgs> ChatMessageCollectionChanged;

        event EventHandler<string> ChatTableRemoved;

        event EventHandler<MessageData> MessageSended;

        /// <summary>
        /// The chat table whose page is open.
        /// </summary>
        string CurrentTableId { get; set; }

        LocalChatTable WatchingChatTable { get; set; }

        /// <summary>
        /// How many messages GetLastMessages gives at most.
        /// </summary>
        int DefaultMessageCount { get; }

        void LoadDataAfterShowMainPage();

        Task<LocalChatTable> CreateChatTableAsync(string chatTableId);

        LocalChatTable CreateGroupChat(GroupDetail groupDetail);

        Task<CreateChatTableResult> CreateOneToOneChatAsync(LocalUserAddress contact);

        IEnumerable<LocalMessage> GetLastMessages(string tableId, DateTime? earliestTime = null);

        IEnumerable<LocalTableMember> GetMemebersById(string tableId);

        LocalTableMember GetTableMember(string tableId, string memberId);

        MessageCategory GetMessageCategory(string content);

        string GetMessageSummary(string content);

        MessageInfo GetMessageInfo(string tableId);

        void RemoveChatTable(string chatTableId, bool deleteMessages = true);

        void UpdateChatTableName(string tableId, string name);

        /// <summary>
        /// Returns the transfer id that MessageSended reports the result under.
        /// </summary>
        string SendMessage(IMessageContentParameter parameter);

        void ShareMessage(ShareContext shareContext);

        int UpdateMessageToReadStatus(string tableId);

        Task SetMessageToReadStatusAsync(string tableId);
    }
}
