/*
 * Wraps the remote-management part of the cloud client for callers. Request methods (connect,
 * disconnect, push patch, get log, execute API, run script, cancel, download file) pass straight
 * through to the AfterSales service, and its three events are raised again with this manager as
 * sender. Local state is kept here: the last fetched terminal list, the ids marked connected
 * through UpdateConnectTerminal, the last search keyword and a concurrent map of work terminals. A
 * terminal fetch marks the stored ids as connected and builds a page from them.
 * GetMoreTerminalsByKeyword and MatchTerminalCount read only the cached list, so a fetch should
 * come first.
 */
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl;
using Alsaren.IUS.Common.Log;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.AfterSales
{
    internal class RemoteManagementManager : ClientManager, IRemoteManagementManager
    {
        private readonly IvCloudClientManager _miviVelClientManager;
        /// <summary>
        /// Replaced by each GetPatchesAsync call with the full, unfiltered patch list.
        /// </summary>
        private List<PatchInfo> _patchs;
        /// <summary>
        /// Last fetched list, sorted by Status then Description. It starts empty, and a fetch that
        /// returns no terminals leaves the previous list in place.
        /// </summary>
        private List<TerminalDetail> _terminals;
        /// <summary>
        /// Add does not check for an existing entry and Remove drops one occurrence, so the count
        /// used as the paging budget counts every Add still in the list.
        /// </summary>
        private readonly List<string> _connectTerminalIds;
        /// <summary>
        /// Set by GetTerminalsByKeyWordAsync and read by MatchTerminalCount, so the count reflects
        /// the most recent search.
        /// </summary>
        private string _keyword;

        public event EventHandler<ApiUpdateArgs> ApiUpdated;
        public event EventHandler<ProcessChangedArgs> ProcessChanged;
        public event EventHandler<DisconnectArgs> TerminalDisconnect;

        /// <summary>
        /// Keyed by terminal Id and changed here only through AddOrUpdateWorkTerminal and
        /// DeleteWorkTerminal.
        /// </summary>
        public ConcurrentDictionary<string, TerminalDetail> WorkTerminals { get; }

        private string _remoteControlTerminalId;

        public string RemoteControlTerminalId
        {
            get => _remoteControlTerminalId;
            // Switching away from a non-empty id first asks for the previous terminal's video to
            // be closed. Assigning the same value does nothing, and switching from null or empty
            // closes nothing.
            set
            {
                if (_remoteControlTerminalId != value)
                {
                    if (!string.IsNullOrEmpty(_remoteControlTerminalId))
                    {
                        RomoteControlTerminalChanging(_remoteControlTerminalId);
                    }
                    _remoteControlTerminalId = value;
                }
            }
        }

        /// <summary>
        /// Managers are resolved from AppManager.Instance, so they must already be registered when
        /// this runs.
        /// </summary>
        public RemoteManagementManager()
        {
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _patchs = new List<PatchInfo>();
            _miviVelClientManager.AfterSales.ApiUpdatedEvent += OnApiUpdated;
            _miviVelClientManager.AfterSales.ProcessChangedEvent += OnProcessChanged;
            _miviVelClientManager.AfterSales.TerminalDisconnectEvent += OnTerminalDisconnect;
            WorkTerminals = new ConcurrentDictionary<string, TerminalDetail>();
            _terminals = new List<TerminalDetail>();
            _connectTerminalIds = new List<string>();
            _keyword = string.Empty;
        }

        /// <summary>
        /// The close runs on the thread pool and the setter does not wait, so the new id is stored
        /// before the video is closed. Any exception stays inside this async void method and never
        /// reaches the setter.
        /// </summary>
        private async void RomoteControlTerminalChanging(string terminalId)
        {
            await Task.Run(() =>
            {
                var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
                liveUsManager.CloseTerminalVideo(terminalId);
            });
        }

        /// <summary>
        /// Counts connected terminals plus unconnected ones matching the last keyword, with no page
        /// limit. For example, 3 connected and 10 unconnected terminals, of which 4 match, give 7.
        /// </summary>
        public int MatchTerminalCount()
        {
            var matchedTerminals = new List<TerminalDetail>();
            var connects = _terminals.Where(x => x.IsConnected).ToList();
            matchedTerminals.AddRange(connects);

            var disconnects = _terminals.Where(x => x.IsConnected == false && ContainKeyWord(x, _keyword)).ToList();
            matchedTerminals.AddRange(disconnects);

            return matchedTerminals.Count;
        }

        /// <summary>
        /// Each of these three handlers re-raises the service event with this manager as the
        /// sender.
        /// </summary>
        private void OnTerminalDisconnect(object sender, DisconnectArgs arg)
        {
            TerminalDisconnect?.Invoke(this, arg);
        }

        private void OnProcessChanged(object sender, ProcessChangedArgs e)
        {
            ProcessChanged?.Invoke(this, e);
        }

        private void OnApiUpdated(object sender, ApiUpdateArgs e)
        {
            ApiUpdated?.Invoke(this, e);
        }

        /// <summary>
        /// Copies the current account's name and id into static defaults on RmControlMessage. Any
        /// exception is logged and swallowed, so the defaults may stay unset.
        /// </summary>
        public void SetDefaultRmMessage()
        {
            try
            {
                var accountManager = AppManager.Instance.GetManager<IAccountManager>();

                RmControlMessage.SetDefaultSenderAccount(accountManager.CurrentAccountDetail.Name);
                RmControlMessage.SetDefaultSenderMessageId(accountManager.CurrentAccountDetail.Id);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"RemoteManagementManager SetDefaultRmMessage error:{e}");
            }
        }

        /// <summary>
        /// An empty filter string is passed, and the whole result is cached before filtering. A
        /// patch is kept only if its OsVersion equals that of every given terminal. Terminals on A
        /// and A get A's patches, A and B get none, and an empty sequence gets every patch.
        /// </summary>
        public async Task<IEnumerable<PatchInfo>> GetPatchesAsync(IEnumerable<TerminalDetail> terminals)
        {
            _patchs = (await _miviVelClientManager.AfterSales.GetPatches(string.Empty)).ToList();

            return _patchs.Where(patch => terminals.All(terminal => terminal.OsVersion == patch.OsVersion)).ToList();
        }

        /// <summary>
        /// The target directory is created if absent before the download is started. A path with no
        /// directory part, such as a root, is logged and skipped.
        /// </summary>
        public async Task GetFileAsync(string fileToken, string filePath,
                                       Action<double> progress = null,
                                       CancellationTokenSource cancelTokenSource = null)
        {
            var directoryName = Path.GetDirectoryName(filePath);
            Logger.WriteLineInfo($"Create file: {filePath}");
            if (directoryName == null)
            {
                Logger.WriteLineError($"directoryName is null: filePath={filePath}");
                return;
            }
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            await _miviVelClientManager.AfterSales.GetFileAsync(fileToken, filePath, progress, cancelTokenSource);
        }

        /// <summary>
        /// Builds the first page: every connected terminal, then unconnected ones up to count minus
        /// the number of stored ids. With count 20 and 3 stored ids, that is all connected
        /// terminals plus the first 17 unconnected. When the ids outnumber count, only connected
        /// terminals are returned.
        /// </summary>
        public async Task<IEnumerable<TerminalDetail>> GetTerminalsAsync(int count)
        {
            var terminals = await _miviVelClientManager.AfterSales.GetTerminalsAsync();
            if (terminals.Any())
            {
                var results = ChangeTermianlConnectStatus(terminals);

                // OrderBy is stable, so the IsConnected order from ChangeTermianlConnectStatus
                // survives only as a tie-break within equal Status and Description.
                _terminals = results.OrderBy(x => x.Status).ThenBy(x => x.Description).ToList();

                if (_connectTerminalIds.Count > count)
                {
                    return _terminals.Where(x => x.IsConnected).ToList();
                }

                var pageData = new List<TerminalDetail>();

                var connectedTerminals = _terminals.Where(x => x.IsConnected).ToList();
                pageData.AddRange(connectedTerminals);

                var unConnectedTerminals = _terminals.Where(x => x.IsConnected == false).Take(count - _connectTerminalIds.Count);
                pageData.AddRange(unConnectedTerminals);

                return pageData;
            }
            else
            {
                return new List<TerminalDetail>();
            }
        }

        /// <summary>
        /// This and the Send, RunScript and cancel methods below return whatever the AfterSales
        /// service returns, with no local state change.
        /// </summary>
        public async Task<RmTerminalStatus> SendConnectRequestAsync(string terminalId)
        {
            return await _miviVelClientManager.AfterSales.SendConnectRequestAsync(terminalId);
        }

        public async Task<RmTerminalStatus> SendDisconnectRequestAsync(string terminalId)
        {
            return await _miviVelClientManager.AfterSales.SendDisconnectRequestAsync(terminalId);
        }

        public async Task<RmTerminalStatus> SendPushPatchRequest(IEnumerable<string> terminalIds, string fileToken, string patchName)
        {
            return await _miviVelClientManager.AfterSales.SendPushPatchRequest(terminalIds, fileToken, patchName);
        }

        public async Task<RmTerminalStatus> SendGetLogRequest(string terminalId, DateTime startTime, DateTime endTime)
        {
            return await _miviVelClientManager.AfterSales.SendGetLogRequest(terminalId, startTime, endTime);
        }

        public async Task<RmTerminalStatus> SendExcuteApiRequest(string terminalId, string path, int arg, int loops)
        {
            return await _miviVelClientManager.AfterSales.SendExcuteApiRequest(terminalId, path, arg, loops);
        }

        public async Task SendCancelRequest(string terminalId, TaskType taskType, TaskStatus taskStatus, DetailType detailType)
        {
            await _miviVelClientManager.AfterSales.SendCancelRequest(terminalId, taskType, taskStatus, detailType);
        }

        /// <summary>
        /// An existing entry with the same Id is replaced by the new object.
        /// </summary>
        public void AddOrUpdateWorkTerminal(TerminalDetail terminal)
        {
            WorkTerminals.AddOrUpdate(terminal.Id, key => terminal, (key, existTerminal) => terminal);
        }

        public void DeleteWorkTerminal(TerminalDetail terminal)
        {
            // A missing Id is a no-op.
            WorkTerminals.TryRemove(terminal.Id, out var _);
        }

        /// <summary>
        /// Same paging as GetTerminalsAsync, but the keyword filters only the unconnected part.
        /// Connected terminals are always included. The keyword is stored first for
        /// MatchTerminalCount.
        /// </summary>
        public async Task<IEnumerable<TerminalDetail>> GetTerminalsByKeyWordAsync(int count, string keyword)
        {
            _keyword = keyword;

            var terminals = await _miviVelClientManager.AfterSales.GetTerminalsAsync();
            if (terminals.Any())
            {
                var results = ChangeTermianlConnectStatus(terminals);

                _terminals = results.OrderBy(x => x.Status).ThenBy(x => x.Description).ToList();

                if (_connectTerminalIds.Count > count)
                {
                    return _terminals.Where(x => x.IsConnected).ToList();
                }

                var pageData = new List<TerminalDetail>();

                var connectedTerminals = _terminals.Where(x => x.IsConnected).ToList();
                pageData.AddRange(connectedTerminals);

                var unConnectedTerminals = _terminals.Where(x => x.IsConnected == false && ContainKeyWord(x, keyword)).Take(count - _connectTerminalIds.Count);
                pageData.AddRange(unConnectedTerminals);

                return pageData;
            }
            else
            {
                return new List<TerminalDetail>();
            }
        }

        /// <summary>
        /// Pages through the cached list without fetching. The index counts only unconnected
        /// matching terminals, so after a first page that took 17 of them, index 17 continues from
        /// there.
        /// </summary>
        public IEnumerable<TerminalDetail> GetMoreTerminalsByKeyword(int index, int count, string keyword)
        {
            if (_terminals.Any())
            {
                return _terminals.Where(x => x.IsConnected == false && ContainKeyWord(x, keyword)).Skip(index).Take(count).ToList();
            }
            else
            {
                return new List<TerminalDetail>();
            }
        }

        /// <summary>
        /// The serial number falls back to Name when empty. Only the fields are lowercased, so a
        /// keyword containing capitals cannot match. A null field makes ToLower throw, and a null
        /// keyword makes Contains throw.
        /// </summary>
        private bool ContainKeyWord(TerminalDetail terminal, string keyword)
        {
            var serialNumber = string.IsNullOrEmpty(terminal.SerialNumber) ? terminal.Name : terminal.SerialNumber;
            return terminal.Description.ToLower().Contains(keyword) ||
            terminal.Model.ToLower().Contains(keyword) ||
            terminal.AppVersion.ToLower().Contains(keyword) ||
            terminal.OsVersion.ToLower().Contains(keyword) ||
            serialNumber.ToLower().Contains(keyword);
        }

        /// <summary>
        /// Drives ChangeTermianlConnectStatus and the paging budget. It does not contact the
        /// terminal.
        /// </summary>
        public void UpdateConnectTerminal(string terminalId, bool connect)
        {
            if (connect)
            {
                _connectTerminalIds.Add(terminalId);
            }
            else
            {
                _connectTerminalIds.Remove(terminalId);
            }
        }

        public async Task<RmTerminalStatus> RunScriptAsync(string terminalId, string version, IEnumerable<AdditionParameterMessage> parameterMessages, RemoteMaintenanceType remoteMaintenanceType)
        {
            return await _miviVelClientManager.AfterSales.RunScriptAsync(terminalId, version, parameterMessages, remoteMaintenanceType);
        }

        /// <summary>
        /// Mutates the fetched objects, setting IsConnected to true for stored ids. It never sets
        /// false, and ids not in the list are ignored. The result is ordered with unconnected
        /// terminals first.
        /// </summary>
        private IEnumerable<TerminalDetail> ChangeTermianlConnectStatus(IEnumerable<TerminalDetail> terminalDetails)
        {
            foreach (var terminalId in _connectTerminalIds)
            {
                var terminal = terminalDetails.FirstOrDefault(x => x.Id == terminalId);
                if (terminal != null)
                {
                    terminal.IsConnected = true;
                }
            }
            return terminalDetails.OrderBy(x => x.IsConnected).ToList();
        }

        /// <summary>
        /// Detaches the service handlers attached in the constructor.
        /// </summary>
        protected override void OnDisposeManagedResource()
        {
            _miviVelClientManager.AfterSales.ApiUpdatedEvent -= OnApiUpdated;
            _miviVelClientManager.AfterSales.ProcessChangedEvent -= OnProcessChanged;
        }
    }
}
