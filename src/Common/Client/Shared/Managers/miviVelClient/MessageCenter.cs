/*
 * Carries one account's chat traffic over a ClientLeaf. Initialize stores the account id and
 * subscribes to the leaf's MessageArrived. From then on, every incoming message is tried against
 * each notification type, answered with CCR.OK when it matches, and turned into an event. The
 * request methods send a protocol request through the same leaf with a timeout argument of 10000
 * and map the reply back into local data or a status. Every method reads the stored leaf and
 * account id, so Initialize must run first. Dispose unsubscribes and drops both, so leaf messages
 * stop arriving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Chat tables and talks of one account over its leaf: the server's notices are acknowledged
    /// and raised as events.
    /// </summary>
    public class MessageCenter : IMessageCenter
    {
        /// <summary>
        /// Compared with the sender and target ids of incoming data to tell which side of a message
        /// or talk this account is on.
        /// </summary>
        private string _accountId;
        /// <summary>
        /// Carries both the incoming notices and every request; it is null before Initialize and
        /// after Dispose.
        /// </summary>
        private ClientLeaf _clientLeaf;

        /// <summary>
        /// The payload is the server's table mapped through ToLocalChatTable.
        /// </summary>
        public event EventHandler<LocalChatTable> ChatTableCreated;

        public event EventHandler<LiveTalkingInfo> StartLiveTalkingReceived;

        public event EventHandler<LiveTalkingInfo> AcceptLiveTalkingReceived;

        /// <summary>
        /// Carries only the table id and the sender id of the cancel notice.
        /// </summary>
        public event EventHandler<CancelLiveTalkingEventArgs> CancelLiveTalkingReceived;

        public event EventHandler<string> StartLiveTalkingFailed;

        /// <summary>
        /// Raised both for messages pushed by the server and for any message handed to
        /// AddChatMessage from outside.
        /// </summary>
        public event EventHandler<ChatMessage> ChatMessageReceived;

        /// <summary>
        /// Call once before any request. A second call would add OnMessageArrived to the leaf
        /// again, and each notice would then be handled twice.
        /// </summary>
        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        /// <summary>
        /// Each Convert result is checked for null before use, so only a matching check replies
        /// CCR.OK and raises its event. The checks run in turn on the same message. The
        /// acknowledgement is always given before any handler runs.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var chatTable = ChatTableMessage.Convert(e.Message);
            if (chatTable != null)
            {
                e.Reply(CCR.OK);
                ChatTableCreated?.Invoke(this, ToLocalChatTable(chatTable));
            }
            var receivedMessage = ReceiveMessageNotification.Convert(e.Message);
            if (receivedMessage != null)
            {
                e.Reply(CCR.OK);
                // The content is passed twice to TextMessage, and the last argument is true when
                // the sender is this account itself.
                AddChatMessage(new TextMessage(receivedMessage.MessageId, receivedMessage.ReceiverId, receivedMessage.SenderId,
                    receivedMessage.Content, receivedMessage.Content, receivedMessage.Time, receivedMessage.SenderId == _accountId));
            }
            var startNotification = StartLiveTalkingNotification.Convert(e.Message);
            // The null-conditional also skips a notice whose LiveTalkingMessage is missing; such a
            // notice gets no reply.
            if (startNotification?.LiveTalkingMessage != null)
            {
                e.Reply(CCR.OK);
                // For a start, the self flag is true when this account is the sender, that is, it
                // started the talk.
                StartLiveTalkingReceived?.Invoke(this, ToLiveTalkingInfo(startNotification.LiveTalkingMessage, startNotification.LiveTalkingMessage.SenderId == _accountId));
            }
            var acceptNotification = AcceptLiveTalkingNotification.Convert(e.Message);
            if (acceptNotification?.LiveTalkingMessage != null)
            {
                e.Reply(CCR.OK);
                // For an accept, the flag checks the target instead: it is true when this account
                // is the one who answered.
                AcceptLiveTalkingReceived?.Invoke(this, ToLiveTalkingInfo(acceptNotification.LiveTalkingMessage, acceptNotification.LiveTalkingMessage.TargetId == _accountId));
            }
            var cancelNotification = CancelLiveTalkingNotification.Convert(e.Message);
            if (cancelNotification != null)
            {
                e.Reply(CCR.OK);
                CancelLiveTalkingReceived?.Invoke(this, new CancelLiveTalkingEventArgs(cancelNotification.ChatTableId, cancelNotification.SenderId));
            }
        }

        /// <summary>
        /// The sender pushes to its upload URL and pulls the target's download URL; the target
        /// the other way round. isFromSelf tells whether this account did what the notice tells
        /// (started the talk, or answered it).
        /// </summary>
        private LiveTalkingInfo ToLiveTalkingInfo(LiveTalkingMessage message, bool isFromSelf)
        {
            // Example: with account A, sender A and target B, self gets SenderUploadUrl and other
            // gets TargetDownloadUrl. On B's side, self is TargetUploadUrl and other is
            // SenderDownloadUrl. This choice does not depend on isFromSelf.
            var isSender = message.SenderId == _accountId;
            var selfUrl = isSender ? message.SenderUploadUrl : message.TargetUploadUrl;
            var otherUrl = isSender ? message.TargetDownloadUrl : message.SenderDownloadUrl;
            return new LiveTalkingInfo(message.ChatTableId, message.LiveTalkingMode, message.SenderId, message.TargetId, isFromSelf, selfUrl, otherUrl);
        }

        /// <summary>
        /// Returns true only when the reply converts to CCR.OK. Any exception from the send or the
        /// conversion is logged and ends as false rather than being thrown.
        /// </summary>
        public async Task<bool> ChangeTableMemberSpeakingState(string tableId, SpeakingState state, bool isAllNoSpeaking, string memberId)
        {
            try
            {
                var request = new ChangeTableMemberSpeakingState(tableId, state, isAllNoSpeaking, memberId);
                return ResultMessage.Convert(await _clientLeaf.SendAsync(request, 10000)) == CCR.OK;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Change speaking state of table {tableId} error:{ex}");
            }
            return false;
        }

        /// <summary>
        /// It only raises the event and stores nothing, so a message given while no handler is
        /// subscribed is not kept.
        /// </summary>
        public void AddChatMessage(ChatMessage message)
        {
            ChatMessageReceived?.Invoke(this, message);
        }

        /// <summary>
        /// The request is stamped with the current UTC time and this account as sender. Any reply
        /// that converts to SendMessageResult counts as SendSuccess, and anything else as SendFail.
        /// Exceptions from the send are not caught here and reach the caller.
        /// </summary>
        public async Task<MessageStatus> SendMessageAsync(string tableId, string messageId, string content)
        {
            var request = new SendMessageRequest(messageId, DateTime.UtcNow, _accountId, tableId, content);
            var response = await _clientLeaf.SendAsync(request, 10000);
            return SendMessageResult.Convert(response) != null ? MessageStatus.SendSuccess : MessageStatus.SendFail;
        }

        /// <summary>
        /// Returns null when the reply does not convert to a chat table.
        /// </summary>
        public async Task<LocalChatTable> GetChatTableAsync(string tableId)
        {
            var chatTable = ChatTableMessage.Convert(await _clientLeaf.SendAsync(new GetChatTableRequest(tableId), 10000));
            return chatTable == null ? null : ToLocalChatTable(chatTable);
        }

        /// <summary>
        /// The new table always lists exactly two ids: this account and the contact.
        /// </summary>
        public async Task<CreateChatTableResult> CreateChatTableAsync(string contactId)
        {
            var response = await _clientLeaf.SendAsync(new CreateChatTableRequest(new[] { _accountId, contactId }), 10000);
            var chatTable = ChatTableMessage.Convert(response);
            if (chatTable != null)
            {
                return new CreateChatTableResult(CreateChatTableStatus.Success, ToLocalChatTable(chatTable));
            }
            // A chat table reply is checked first; only then is a not-friends reply recognised.
            // Every other reply becomes Fail.
            if (UsersIsNotFriendsResult.Convert(response) != null)
            {
                return new CreateChatTableResult(CreateChatTableStatus.NotFriends);
            }
            return new CreateChatTableResult(CreateChatTableStatus.Fail);
        }

        /// <summary>
        /// Unlike the other requests, a reply of the wrong type throws InvalidOperationException. A
        /// failed call therefore cannot be mistaken for an empty list of unavailable tables.
        /// </summary>
        public async Task<IEnumerable<string>> ValidateChatTablesAsync(IEnumerable<string> tableIds)
        {
            var result = ValidationChatTablesResult.Convert(await _clientLeaf.SendAsync(new ValidationChatTablesRequest(tableIds), 10000));
            if (result == null)
            {
                throw new InvalidOperationException("Validate chat tables failed");
            }
            return result.NotAvailableChatTableIds;
        }

        /// <summary>
        /// Null members are dropped. Each member record id joins the table id and member id, so the
        /// same user in two tables gets two records; for example, table T1 and member U7 give
        /// "T1|U7". The nickname wins unless it is null or empty. LastUpdateTime is the local time
        /// of the mapping, not a server time.
        /// </summary>
        private static LocalChatTable ToLocalChatTable(ChatTableMessage chatTable)
        {
            return new LocalChatTable
            {
                Id = chatTable.TableId,
                Name = chatTable.TableName,
                MasterId = chatTable.MasterId,
                IsGroup = chatTable.IsGroup,
                IsCourse = chatTable.IsCourse,
                LastUpdateTime = DateTime.Now,
                TableMembers = chatTable.Members.Where(m => m != null).Select(m => new LocalTableMember
                {
                    Id = $"{chatTable.TableId}|{m.MemberId}",
                    TableId = chatTable.TableId,
                    MemberId = m.MemberId,
                    MemberName = string.IsNullOrEmpty(m.MemberNickName) ? m.MemberName : m.MemberNickName,
                    SmallAvatar = m.SmallAvatar
                }).ToList()
            };
        }

        /// <summary>
        /// The null check lets this run even before Initialize. Afterwards, requests reach a null
        /// leaf until Initialize is called again.
        /// </summary>
        public void Dispose()
        {
            if (_clientLeaf != null)
            {
                _clientLeaf.MessageArrived -= OnMessageArrived;
            }
            _clientLeaf = null;
            _accountId = string.Empty;
        }
    }
}
