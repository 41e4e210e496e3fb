// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using Alsaren.miviVel.Protocol.Messages.Common;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace miviVel.Server
{
    /// <summary>
    /// Remote maintenance. The server passes each request on to the terminal, which it plays
    /// plainly from the seed: a terminal serves one maintaining account at a time, works only for
    /// the account connected to it, and reports each task's steps to the link that asked as
    /// ProcessNotification (UpdateApiNotification for its API tree). An unknown or offline terminal is not found; a
    /// Hung one takes every request and never reports.
    /// </summary>
    public class AfterSalesHandlers
    {
        private const int StepMilliseconds = 100;
        private const int NoArgument = int.MaxValue;

        private readonly CloudServer _server;
        private readonly object _locker = new object();
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, CancellationTokenSource> _running = new Dictionary<string, CancellationTokenSource>();

        public AfterSalesHandlers(CloudServer server)
        {
            _server = server;
            foreach (var patch in _server.Seed.AfterSales.Patches)
            {
                _server.Files.Put(patch.FileToken, Encoding.UTF8.GetBytes(patch.Content ?? string.Empty));
            }
        }

        public void Register()
        {
            _server.Handlers[AfterSalesTags.FindTerminalsRequest.Id] = FindTerminals;
            _server.Handlers[AfterSalesTags.FindPatchesRequest.Id] = FindPatches;
            _server.Handlers[AfterSalesTags.RemovePatch.Id] = RemovePatch;
            _server.Handlers[AfterSalesTags.UpdatePatchInfoRequest.Id] = UpdatePatchInfo;
            _server.Handlers[AfterSalesTags.GetStorageServer.Id] = GetStorageServer;
            _server.Handlers[AfterSalesTags.ConnectRequest.Id] = Connect;
            _server.Handlers[AfterSalesTags.DisconnectRequest.Id] = Disconnect;
            _server.Handlers[AfterSalesTags.GetLogRequest.Id] = GetLog;
            _server.Handlers[AfterSalesTags.PushPatchByNameRequest.Id] = PushPatch;
            _server.Handlers[AfterSalesTags.ExcuteApiRequest.Id] = ExecuteApi;
            _server.Handlers[AfterSalesTags.RunScriptRequest.Id] = RunScript;
            _server.Handlers[AfterSalesTags.ProcessReslut.Id] = Cancel;
        }

        private Message FindTerminals(ServerConnection connection, Message message)
        {
            var request = FindTerminalsBySalesUserRequest.Convert(message);
            var result = new FindTerminalsBySalesUserResult();
            foreach (var t in _server.Seed.AfterSales.Terminals.Where(t => t.AccountIds.Contains(request.UserId)))
            {
                result.Add(new TerminalMessage(t.Id, t.Name, t.Description, t.OrganizationDescription,
                    t.Online ? TerminalAfterSalesState.Online : TerminalAfterSalesState.Offline, t.SoftwareVersion, t.Model, t.Capability, t.SerialNumber));
            }
            return result;
        }

        /// <summary>
        /// The patches whose name or description holds the keyword, ignoring case.
        /// </summary>
        private Message FindPatches(ServerConnection connection, Message message)
        {
            var request = FindPatchesByUserIdRequest.Convert(message);
            var keyword = request.Keyword ?? string.Empty;
            var result = new FindPatchesByUserIdResult();
            lock (_locker)
            {
                foreach (var p in _server.Seed.AfterSales.Patches.Where(p => Contains(p.PatchName, keyword) || Contains(p.Description, keyword)))
                {
                    result.Add(new PatchMessage(p.Id, p.PatchName, p.MinVersion, p.MaxVersion, p.Description, p.CreateTime,
                        _server.Files.Get(p.FileToken).Length, p.FileToken));
                }
            }
            return result;
        }

        /// <summary>
        /// Removes nothing unless every patch named is there.
        /// </summary>
        private Message RemovePatch(ServerConnection connection, Message message)
        {
            var request = RemovePatchRequest.Convert(message);
            lock (_locker)
            {
                var patches = request.PatchIds.Select(FindPatch).ToList();
                if (patches.Contains(null))
                {
                    return new ErrorResult(CloudServer.ErrorCode, "No such patch");
                }
                patches.ForEach(p => _server.Seed.AfterSales.Patches.Remove(p));
            }
            return CCR.OK;
        }

        private Message UpdatePatchInfo(ServerConnection connection, Message message)
        {
            var request = UpdatePatchInfoRequest.Convert(message);
            lock (_locker)
            {
                var patch = FindPatch(request.Id);
                if (patch == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No patch {request.Id}");
                }
                patch.PatchName = request.PatchName;
                patch.MinVersion = request.MinVersion;
                patch.MaxVersion = request.MaxVersion;
                patch.Description = request.Description;
            }
            return CCR.OK;
        }

        private Message GetStorageServer(ServerConnection connection, Message message)
        {
            return new GetAfterSalesStorageServerResult($"127.0.0.1:{_server.Port}");
        }

        /// <summary>
        /// A terminal connected to another account stays with it: the new one hears TerminalBusy.
        /// </summary>
        private Message Connect(ServerConnection connection, Message message)
        {
            var request = ConnectRequest.Convert(message);
            var terminal = FindOnline(connection, request.TerminalId);
            if (terminal == null)
            {
                return new TerminalNotFoundResult(request.TerminalId);
            }
            Work(connection, terminal, TaskType.Connect, token =>
            {
                lock (_locker)
                {
                    if (_sessions.TryGetValue(terminal.Id, out var other) && other != connection.AccountId)
                    {
                        Report(connection, terminal, TaskType.Connect, TaskStatus.Failed, DetailType.TerminalBusy, 0);
                        return;
                    }
                    _sessions[terminal.Id] = connection.AccountId;
                }
                Report(connection, terminal, TaskType.Connect, TaskStatus.Finished, DetailType.Connected, 1);
            });
            return CCR.OK;
        }

        /// <summary>
        /// Ends the account's session with the terminal and the tasks it runs there.
        /// </summary>
        private Message Disconnect(ServerConnection connection, Message message)
        {
            var request = DisconnectRequest.Convert(message);
            var terminal = FindServiced(connection, request.TerminalId);
            if (terminal == null)
            {
                return new TerminalNotFoundResult(request.TerminalId);
            }
            lock (_locker)
            {
                if (_sessions.TryGetValue(terminal.Id, out var owner) && owner == connection.AccountId)
                {
                    _sessions.Remove(terminal.Id);
                    foreach (var key in _running.Keys.Where(k => k.StartsWith(terminal.Id + "/")).ToList())
                    {
                        _running[key].Cancel();
                        _running.Remove(key);
                    }
                }
            }
            return CCR.OK;
        }

        private Message GetLog(ServerConnection connection, Message message)
        {
            var request = GetLogRequest.Convert(message);
            return PackLogs(connection, request.TerminalId, request.StartTime, request.EndTime);
        }

        private Message PushPatch(ServerConnection connection, Message message)
        {
            var request = PushPatchByNameRequest.Convert(message);
            var terminals = request.TerminalIds.Select(id => FindOnline(connection, id)).ToList();
            var missing = terminals.IndexOf(null);
            if (missing >= 0)
            {
                return new TerminalNotFoundResult(request.TerminalIds[missing]);
            }
            foreach (var terminal in terminals)
            {
                Install(connection, terminal, request.FileToken, request.PatchName);
            }
            return CCR.OK;
        }

        private Message ExecuteApi(ServerConnection connection, Message message)
        {
            var request = ExcuteApiRequest.Convert(message);
            return RunApi(connection, request.TerminalId, request.Path, request.Arg);
        }

        /// <summary>
        /// A terminal with a script engine takes the same tasks as a script and its parameters.
        /// </summary>
        private Message RunScript(ServerConnection connection, Message message)
        {
            var request = RunScriptRequest.Convert(message);
            var parameters = request.Parameters.ToDictionary(p => p.ParameterName, p => p.ParameterValue);
            switch (request.RemoteMaintenanceType)
            {
                case RemoteMaintenanceType.GetLog:
                    return PackLogs(connection, request.TerminalId, ParseTime(parameters["BeginTime"]), ParseTime(parameters["EndTime"]));
                case RemoteMaintenanceType.PushPatch:
                    var terminal = FindOnline(connection, request.TerminalId);
                    if (terminal == null)
                    {
                        return new TerminalNotFoundResult(request.TerminalId);
                    }
                    Install(connection, terminal, parameters["FileToken"], parameters["PatchName"]);
                    return CCR.OK;
                case RemoteMaintenanceType.RunExecuteApi:
                    return RunApi(connection, request.TerminalId, parameters["Path"], int.Parse(parameters["Args"]));
                default:
                    return new ErrorResult(CloudServer.ErrorCode, $"No script for {request.RemoteMaintenanceType}");
            }
        }

        /// <summary>
        /// The client ended a task: the terminal stops it.
        /// </summary>
        private Message Cancel(ServerConnection connection, Message message)
        {
            var request = ProcessReslut.Convert(message);
            lock (_locker)
            {
                var key = $"{request.TargetId}/{request.RunTaskType}";
                if (request.Source == ProcessSource.FromClient && _running.TryGetValue(key, out var running))
                {
                    running.Cancel();
                    _running.Remove(key);
                }
            }
            return CCR.OK;
        }

        /// <summary>
        /// The terminal packs its logs written from start up to end into a zip, stores it and
        /// reports its token.
        /// </summary>
        private Message PackLogs(ServerConnection connection, string terminalId, DateTime start, DateTime end)
        {
            var terminal = FindOnline(connection, terminalId);
            if (terminal == null)
            {
                return new TerminalNotFoundResult(terminalId);
            }
            Work(connection, terminal, TaskType.GetLog, token =>
            {
                if (!IsConnected(connection, terminal))
                {
                    Report(connection, terminal, TaskType.GetLog, TaskStatus.Failed, DetailType.GetLogDeny, 0);
                    return;
                }
                Report(connection, terminal, TaskType.GetLog, TaskStatus.Progressing, DetailType.PropareLogFile, 0.5);
                if (!Step(token))
                {
                    return;
                }
                using (var stream = new MemoryStream())
                {
                    using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                    {
                        foreach (var log in terminal.Logs.Where(l => l.Time >= start.ToUniversalTime() && l.Time < end.ToUniversalTime()))
                        {
                            using (var writer = new StreamWriter(zip.CreateEntry(log.Name).Open()))
                            {
                                writer.Write(log.Content);
                            }
                        }
                    }
                    Report(connection, terminal, TaskType.GetLog, TaskStatus.Finished, DetailType.UplaodLog, 1, _server.Files.Add(stream.ToArray()));
                }
            });
            return CCR.OK;
        }

        /// <summary>
        /// The terminal downloads the patch file, extracts it and counts it as installed.
        /// </summary>
        private void Install(ServerConnection connection, SeedTerminal terminal, string fileToken, string patchName)
        {
            Work(connection, terminal, TaskType.PushPatch, token =>
            {
                if (!IsConnected(connection, terminal))
                {
                    Report(connection, terminal, TaskType.PushPatch, TaskStatus.Failed, DetailType.PushPatchDeny, 0);
                    return;
                }
                if (_server.Files.Get(fileToken) == null)
                {
                    Report(connection, terminal, TaskType.PushPatch, TaskStatus.Failed, DetailType.PushPatchError, 0);
                    return;
                }
                Report(connection, terminal, TaskType.PushPatch, TaskStatus.Progressing, DetailType.DownLoadPacth, 0.3);
                if (!Step(token))
                {
                    return;
                }
                Report(connection, terminal, TaskType.PushPatch, TaskStatus.Progressing, DetailType.ExtractPatchFile, 0.7);
                if (!Step(token))
                {
                    return;
                }
                lock (_locker)
                {
                    terminal.Patches.Add(patchName);
                }
                Report(connection, terminal, TaskType.PushPatch, TaskStatus.Finished, DetailType.PushPatchSuccess, 1);
            });
        }

        /// <summary>
        /// Without a path the terminal sends its API tree. With one it runs that API (running it
        /// again changes nothing, so the loops are not counted): an argument picks the action of
        /// that value, which becomes the API's display value. A path that is not there, an API
        /// that can't execute or a value it does not have fails.
        /// </summary>
        private Message RunApi(ServerConnection connection, string terminalId, string path, int arg)
        {
            var terminal = FindOnline(connection, terminalId);
            if (terminal == null)
            {
                return new TerminalNotFoundResult(terminalId);
            }
            Work(connection, terminal, TaskType.ExcuteApi, token =>
            {
                var done = IsConnected(connection, terminal);
                if (done && path != null)
                {
                    lock (_locker)
                    {
                        var api = FindApi(terminal.Api, terminal.Api.Name, path);
                        var action = api?.ValuesMapString?.Split(';').Select(pair => pair.Split(':'))
                            .FirstOrDefault(pair => pair.Length == 2 && pair[1].Trim() == arg.ToString(CultureInfo.InvariantCulture));
                        done = api != null && api.CanExecute && (arg == NoArgument || action != null);
                        if (done && action != null)
                        {
                            api.DisplayValue = action[0].Trim();
                        }
                    }
                }
                string content;
                using (var writer = new StringWriter())
                {
                    lock (_locker)
                    {
                        new XmlSerializer(typeof(ApiInfo)).Serialize(writer, terminal.Api);
                    }
                    content = writer.ToString();
                }
                Push(connection, new UpdateApiNotification(terminal.Id, done ? content : string.Empty, !done));
            });
            return CCR.OK;
        }

        /// <summary>
        /// Runs a task on the terminal after it got the request, at most one of a type at a time;
        /// the client's cancel stops it between steps.
        /// </summary>
        private void Work(ServerConnection connection, SeedTerminal terminal, TaskType type, Action<CancellationToken> task)
        {
            if (terminal.Hung)
            {
                Logger.WriteLineInfo($"CloudServer: terminal {terminal.Name} does not answer {type}");
                return;
            }
            var cancel = new CancellationTokenSource();
            var key = $"{terminal.Id}/{type}";
            lock (_locker)
            {
                if (_running.TryGetValue(key, out var previous))
                {
                    previous.Cancel();
                }
                _running[key] = cancel;
            }
            Task.Run(() =>
            {
                if (Step(cancel.Token))
                {
                    task(cancel.Token);
                }
                lock (_locker)
                {
                    if (_running.TryGetValue(key, out var current) && current == cancel)
                    {
                        _running.Remove(key);
                    }
                }
            });
        }

        private static bool Step(CancellationToken token)
        {
            return !token.WaitHandle.WaitOne(StepMilliseconds);
        }

        private void Report(ServerConnection connection, SeedTerminal terminal, TaskType type, TaskStatus status, DetailType detail, double percent, string fileToken = "")
        {
            Push(connection, new ProcessNotification(terminal.Id, type, status, detail, percent, fileToken));
        }

        private static void Push(ServerConnection connection, Message message)
        {
            try
            {
                connection.Push(message);
            }
            catch (Exception e)
            {
                Logger.WriteLineWarn($"CloudServer can not report to {connection.AccountId}: {e.Message}");
            }
        }

        private bool IsConnected(ServerConnection connection, SeedTerminal terminal)
        {
            lock (_locker)
            {
                return _sessions.TryGetValue(terminal.Id, out var owner) && owner == connection.AccountId;
            }
        }

        /// <summary>
        /// A terminal the logged-in account of the link services.
        /// </summary>
        private SeedTerminal FindServiced(ServerConnection connection, string terminalId)
        {
            return _server.Seed.AfterSales.Terminals.FirstOrDefault(t => t.Id == terminalId && connection.AccountId != null && t.AccountIds.Contains(connection.AccountId));
        }

        private SeedTerminal FindOnline(ServerConnection connection, string terminalId)
        {
            var terminal = FindServiced(connection, terminalId);
            return terminal != null && terminal.Online ? terminal : null;
        }

        private SeedPatch FindPatch(string patchId)
        {
            return _server.Seed.AfterSales.Patches.FirstOrDefault(p => p.Id == patchId);
        }

        /// <summary>
        /// The API whose names from the root, joined by '.', make the path.
        /// </summary>
        private static ApiInfo FindApi(ApiInfo api, string apiPath, string path)
        {
            if (apiPath == path)
            {
                return api;
            }
            return api.Children?.Select(c => FindApi(c, $"{apiPath}.{c.Name}", path)).FirstOrDefault(found => found != null);
        }

        private static bool Contains(string text, string keyword)
        {
            return (text ?? string.Empty).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The script's times are UTC, written "yyyy/MM/dd HH:mm:ss".
        /// </summary>
        private static DateTime ParseTime(string time)
        {
            return DateTime.ParseExact(time, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
