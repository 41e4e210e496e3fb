using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The account's chat tables and the talks started in them.
    /// </summary>
    public interface IMessageCenter : IFeature, IDisposable
    {
        event EventHandler<LocalChatTable> ChatTableCreated;

        event EventHandler<LiveTalkingInfo> StartLiveTalkingReceived;

        event EventHandler<LiveTalkingInfo> AcceptLiveTalkingReceived;

        event EventHandler<CancelLiveTalkingEventArgs> CancelLiveTalkingReceived;

        /// <summary>
        /// The argument is the chat table id. The protocol has no notice of a failed start yet,
        /// so nothing raises it.
        /// </summary>
        event EventHandler<string> StartLiveTalkingFailed;

        /// <summary>
        /// A chat message from the server, or one this client added.
        /// </summary>
        event EventHandler<ChatMessage> ChatMessageReceived;

        void AddChatMessage(ChatMessage message);

        Task<MessageStatus> SendMessageAsync(string tableId, string messageId, string content);

        /// <summary>
        /// The table with its members; null when the server does not answer with it.
        /// </summary>
        Task<LocalChatTable> GetChatTableAsync(string tableId);

        /// <summary>
        /// The one-to-one chat table of this account and the contact.
        /// </summary>
        Task<CreateChatTableResult> CreateChatTableAsync(string contactId);

        /// <summary>
        /// The ids, among tableIds, of the tables this account is no longer in.
        /// </summary>
        Task<IEnumerable<string>> ValidateChatTablesAsync(IEnumerable<string> tableIds);

        Task<bool> ChangeTableMemberSpeakingState(string tableId, SpeakingState state, bool isAllNoSpeaking, string memberId);
    }
}
