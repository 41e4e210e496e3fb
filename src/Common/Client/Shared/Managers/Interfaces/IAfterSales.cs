/*
 * Declares the after-sales remote-maintenance feature. It lists terminals and patches, edits and
 * removes patches, and downloads files. It also sends connect, disconnect, patch push, log, API
 * and script requests to terminals, most of which report a RmTerminalStatus, while progress, API
 * updates and terminal disconnects arrive through the three events. It extends IDisposable, so an
 * implementation is released with Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Remote maintenance of the terminals an after-sales account services.
    /// </summary>
    public interface IAfterSales : IFeature, IDisposable
    {
        event EventHandler<ApiUpdateArgs> ApiUpdatedEvent;

        event EventHandler<ProcessChangedArgs> ProcessChangedEvent;

        event EventHandler<DisconnectArgs> TerminalDisconnectEvent;

        Task<IEnumerable<TerminalDetail>> GetTerminalsAsync();

        Task<IEnumerable<PatchInfo>> GetPatches(string keyword);

        Task<bool> RemovePatchAsync(string patchId);

        /// <summary>
        /// appVersion and osVersion are stored as the patch's MinVersion and MaxVersion.
        /// </summary>
        Task<bool> UpdatePatchInfoAsync(string patchId, string name, string appVersion, string osVersion, string description);

        /// <summary>
        /// Progress comes through the callback as a double. The caller passes a
        /// CancellationTokenSource itself, not just a token.
        /// </summary>
        Task GetFileAsync(string fileToken, string filePath, Action<double> progress, CancellationTokenSource cancelTokenSource);

        Task<RmTerminalStatus> SendConnectRequestAsync(string terminalId);

        Task<RmTerminalStatus> SendDisconnectRequestAsync(string terminalId);

        /// <summary>
        /// One patch file token and name are sent to many terminals in a single call.
        /// </summary>
        Task<RmTerminalStatus> SendPushPatchRequest(IEnumerable<string> terminalIds, string fileToken, string patchName);

        Task<RmTerminalStatus> SendGetLogRequest(string terminalId, DateTime startTime, DateTime endTime);

        Task<RmTerminalStatus> SendExcuteApiRequest(string terminalId, string path, int arg, int loops);

        /// <summary>
        /// The task to stop is named by type, status and detail type, and no status is returned.
        /// TaskStatus here is the protocol's type through the alias, not
        /// System.Threading.Tasks.TaskStatus.
        /// </summary>
        Task SendCancelRequest(string terminalId, TaskType taskType, TaskStatus taskStatus, DetailType detailType);

        Task<RmTerminalStatus> RunScriptAsync(string terminalId, string version, IEnumerable<AdditionParameterMessage> parameterMessages, RemoteMaintenanceType remoteMaintenanceType);
    }
}
