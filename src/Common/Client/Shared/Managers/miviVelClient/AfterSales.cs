/*
 * Connects the after-sales screens to the server through one shared ClientLeaf. Initialize must
 * run first: it stores the account id and subscribes to the leaf's MessageArrived, and every later
 * request goes through that leaf with a timeout of 10000. The terminal and patch queries turn
 * result messages into client data and fall back to empty lists. Terminal commands all go through
 * the private SendAsync, which reduces the reply to an RmTerminalStatus. Server notifications are
 * acknowledged with OK and raised again as events. Dispose detaches from the leaf and forgets it,
 * so requests made after Dispose have no leaf to send on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Common.Storage;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Remote maintenance over the account's leaf. Requests answer with a result code; progress,
    /// API trees and dropped terminal links arrive later as notifications and are raised as
    /// events.
    /// </summary>
    public class AfterSales : IAfterSales
    {
        /// <summary>
        /// The sales user's id, sent with the terminal and patch queries; Dispose resets it to an
        /// empty string.
        /// </summary>
        private string _accountId;
        /// <summary>
        /// This class uses the leaf but does not own it: Dispose only removes the handler and never
        /// closes it.
        /// </summary>
        private ClientLeaf _clientLeaf;

        public event EventHandler<ApiUpdateArgs> ApiUpdatedEvent;

        public event EventHandler<ProcessChangedArgs> ProcessChangedEvent;

        public event EventHandler<DisconnectArgs> TerminalDisconnectEvent;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            // Notifications that arrive before this subscription are not seen. A second call adds
            // another handler, and each notification would then be raised twice.
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        /// <summary>
        /// Each Convert returns null for a message of another kind, so the three checks work as a
        /// type switch. A message that matches none is left unanswered here for other handlers on
        /// the same leaf.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var processNotification = ProcessNotification.Convert(e.Message);
            if (processNotification != null)
            {
                // The reply goes out before the event is raised, so the server gets its
                // acknowledgement even if a subscriber is slow or throws.
                e.Reply(CCR.OK);
                ProcessChangedEvent?.Invoke(this, new ProcessChangedArgs(processNotification.SenderId, processNotification.RunTaskType,
                    processNotification.RunTaskStatus, processNotification.Detail, processNotification.Percent, processNotification.FileToken));
            }
            var updateApiNotification = UpdateApiNotification.Convert(e.Message);
            if (updateApiNotification != null)
            {
                e.Reply(CCR.OK);
                ApiUpdatedEvent?.Invoke(this, new ApiUpdateArgs(updateApiNotification.TerminalId, updateApiNotification.ApiContent, updateApiNotification.Failed));
            }
            var disconnectNotification = TerminalForceDisconnectNotification.Convert(e.Message);
            if (disconnectNotification != null)
            {
                e.Reply(CCR.OK);
                TerminalDisconnectEvent?.Invoke(this, new DisconnectArgs(disconnectNotification.TerminalId, disconnectNotification.Type));
            }
        }

        /// <summary>
        /// An empty list when the request fails.
        /// </summary>
        public async Task<IEnumerable<TerminalDetail>> GetTerminalsAsync()
        {
            try
            {
                // Null entries are skipped. The state maps to OnLine only for
                // TerminalAfterSalesState.Online; every other state becomes OffLine. ToList builds
                // the list before the method returns.
                var result = FindTerminalsBySalesUserResult.Convert(await _clientLeaf.SendAsync(new FindTerminalsBySalesUserRequest(_accountId), 10000));
                // A reply of another kind falls through to the empty list, the same as an
                // exception does.
                if (result != null)
                {
                    return result.EntityMessages.Where(m => m != null).Select(m => new TerminalDetail(m.Id, m.Name, m.Description,
                        m.TerminalState == TerminalAfterSalesState.Online ? TerminalStatus.OnLine : TerminalStatus.OffLine,
                        m.SoftwareVersion, m.Model, m.Capability, m.SerialNumber)).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get after-sales terminals error:{ex}");
            }
            return new List<TerminalDetail>();
        }

        /// <summary>
        /// An empty list when the request fails.
        /// </summary>
        public async Task<IEnumerable<PatchInfo>> GetPatches(string keyword)
        {
            try
            {
                var result = FindPatchesByUserIdResult.Convert(await _clientLeaf.SendAsync(new FindPatchesByUserIdRequest(_accountId, keyword), 10000));
                if (result != null)
                {
                    // CreateTime is converted with ToLocalTime for display. Null patch entries are
                    // dropped.
                    return result.Patches.Where(p => p != null).Select(p => new PatchInfo(p.Id, p.PatchName, p.MinVersion, p.MaxVersion,
                        p.Description, p.CreateTime.ToLocalTime(), p.Size, p.FileToken)).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get patches error:{ex}");
            }
            return new List<PatchInfo>();
        }

        public async Task<bool> RemovePatchAsync(string patchId)
        {
            // The single id is wrapped in an array. Only an exact OK reply gives true, and unlike
            // the queries an exception from the send reaches the caller.
            return ResultMessage.Convert(await _clientLeaf.SendAsync(new RemovePatchRequest(new[] { patchId }), 10000)) == CCR.OK;
        }

        public async Task<bool> UpdatePatchInfoAsync(string patchId, string name, string appVersion, string osVersion, string description)
        {
            var request = new UpdatePatchInfoRequest(patchId, name, appVersion, osVersion, description);
            // True only for an OK reply. Send exceptions are not caught here.
            return ResultMessage.Convert(await _clientLeaf.SendAsync(request, 10000)) == CCR.OK;
        }

        /// <summary>
        /// Downloads from the after-sales storage server into filePath. Cancelling stops the
        /// download at the next block with OperationCanceledException("Process canceled"), the
        /// message DownloadLogTask takes for a cancel.
        /// </summary>
        public async Task GetFileAsync(string fileToken, string filePath, Action<double> progress, CancellationTokenSource cancelTokenSource)
        {
            // The storage server address is requested again for every download and is not cached.
            var storage = GetAfterSalesStorageServerResult.Convert(await _clientLeaf.SendAsync(new GetAfterSalesStorageServerRequest(), 10000));
            if (storage == null)
            {
                throw new InvalidOperationException("Get after-sales storage server failed");
            }
            // Progress callbacks double as the cancellation check. A null cancelTokenSource means
            // the download cannot be cancelled, and a null progress is allowed.
            await StorageHelper.GetFileAsync(new TcpCreator(storage.ServerUrl), fileToken, filePath, percent =>
            {
                if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
                {
                    throw new OperationCanceledException("Process canceled");
                }
                progress?.Invoke(percent);
            });
        }

        public Task<RmTerminalStatus> SendConnectRequestAsync(string terminalId)
        {
            return SendAsync(new ConnectRequest(terminalId));
        }

        public Task<RmTerminalStatus> SendDisconnectRequestAsync(string terminalId)
        {
            return SendAsync(new DisconnectRequest(terminalId));
        }

        public Task<RmTerminalStatus> SendPushPatchRequest(IEnumerable<string> terminalIds, string fileToken, string patchName)
        {
            return SendAsync(new PushPatchByNameRequest(terminalIds, fileToken, patchName));
        }

        public Task<RmTerminalStatus> SendGetLogRequest(string terminalId, DateTime startTime, DateTime endTime)
        {
            // Both times are converted to UTC before sending. A DateTime of Unspecified kind is
            // treated as local time by ToUniversalTime.
            return SendAsync(new GetLogRequest(startTime.ToUniversalTime(), endTime.ToUniversalTime(), terminalId));
        }

        public Task<RmTerminalStatus> SendExcuteApiRequest(string terminalId, string path, int arg, int loops)
        {
            return SendAsync(new ExcuteApiRequest(terminalId, path, arg, loops));
        }

        public Task<RmTerminalStatus> RunScriptAsync(string terminalId, string version, IEnumerable<AdditionParameterMessage> parameterMessages, RemoteMaintenanceType remoteMaintenanceType)
        {
            return SendAsync(new RunScriptRequest(terminalId, version, remoteMaintenanceType, parameterMessages));
        }

        /// <summary>
        /// Tells the server this client ended the task on the terminal; the reply is not read.
        /// </summary>
        public async Task SendCancelRequest(string terminalId, TaskType taskType, TaskStatus taskStatus, DetailType detailType)
        {
            // The task result is sent with percent 0, an empty file token and
            // ProcessSource.FromClient. A send exception reaches the caller.
            await _clientLeaf.SendAsync(new ProcessReslut(terminalId, taskType, taskStatus, detailType, 0, ProcessSource.FromClient, string.Empty), 10000);
        }

        /// <summary>
        /// OK is Success and an unknown terminal TerminalNotFound; any other answer, no answer or
        /// an error is UnknownError.
        /// </summary>
        private async Task<RmTerminalStatus> SendAsync(Message request)
        {
            try
            {
                // Every terminal command shares this path, so they all have the same timeout and
                // the same mapping of replies.
                var response = await _clientLeaf.SendAsync(request, 10000);
                if (ResultMessage.Convert(response) == CCR.OK)
                {
                    return RmTerminalStatus.Success;
                }
                // This is tested only after OK has failed. Any other reply, including a null one,
                // falls through to UnknownError.
                if (TerminalNotFoundResult.Convert(response) != null)
                {
                    return RmTerminalStatus.TerminalNotFound;
                }
            }
            catch (Exception ex)
            {
                // request.Tag identifies in the log which command failed.
                Logger.WriteLineError($"After-sales request {request.Tag} error:{ex}");
            }
            return RmTerminalStatus.UnknownError;
        }

        /// <summary>
        /// Event subscribers stay attached. A second call finds the leaf null and only resets the
        /// fields.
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
