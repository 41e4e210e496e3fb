/*
 * Pushes a patch, named by a file token and a patch name, to one terminal and tracks its progress.
 * Excute subscribes to ProcessChanged, starts the base watchdog and sends the push through the
 * script engine or the direct request, depending on the terminal. Progress events then drive
 * percent and status, and the handler stays attached until a non-progressing status arrives.
 * Cancel and the watchdog both send a cancel request and detach the handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class PushPatchTask:RmTask
    {
        private readonly PatchInfo _patch;


        public PushPatchTask(TerminalDetail terminal, PatchInfo patch) : base(terminal)
        {
            TaskType = TaskType.PushPatch;
            _patch = patch;
        }

        public override async System.Threading.Tasks.Task Cancel()
        {
            try
            {
                ProgressPercent = 0;
                await RemoteManager.SendCancelRequest(Terminal.Id, TaskType.PushPatch, Protocol.Infrastructures.TaskStatus.Canceled,DetailType.PushPatchCancel);
            }
            catch (Exception e)
            {
                Logger.WriteLineInfo($"Cancel Push Patch Failed:{e}");
            }
            finally
            {
                RemoteManager.ProcessChanged -= OnProcessChanged;
            }

        }

        public override async Task<RmTerminalStatus> Excute()
        {
            try
            {
                RemoteManager.ProcessChanged += OnProcessChanged;
                CheckResponse();
                if (Terminal.IsValidForScriptEngineRemoteMaintain())
                {
                    var parameters = new List<AdditionParameterMessage>
                    {
                        new AdditionParameterMessage("FileToken", "string", _patch.FileToken),
                        new AdditionParameterMessage("PatchName", "string", _patch.PatchName),
                    };
                    return await RemoteManager.RunScriptAsync(Terminal.Id, Terminal.MainVersion, parameters, RemoteMaintenanceType.PushPatch);
                }
                return await RemoteManager.SendPushPatchRequest(new List<string> { Terminal.Id }, _patch.FileToken,
                  _patch.PatchName);
            }
            catch (Exception)
            {
                // Unlike the other tasks, a send failure is rethrown to the caller after the
                // handler is removed.
                RemoteManager.ProcessChanged -= OnProcessChanged;
                throw;
            }
        }

        protected override async void SetTaskStatus()
        {
            try
            {
                // Called by the base watchdog after its limit of seconds with no state change. The
                // task is shown as Failed with PushPatchError, while the request sent to the
                // terminal is a cancel.
                TaskStatus = new TaskStatusInfo(TaskType.PushPatch,
                    Protocol.Infrastructures.TaskStatus.Failed, DetailType.PushPatchError);
                await RemoteManager.SendCancelRequest(Terminal.Id, TaskType.PushPatch,
                  Protocol.Infrastructures.TaskStatus.Canceled, DetailType.PushPatchCancel);
            }
            catch (Exception e)
            {
                Logger.WriteLineInfo($"Task Run TimeOut Failed:{e}");
            }
            finally
            {
                RemoteManager.ProcessChanged -= OnProcessChanged;
            }
        }

        public override void TaskReconnect()
        {
            // Reconnect resends nothing; it only restarts the watchdog and resubscribes, so
            // progress for the push already sent is picked up again.
            CheckResponse();
            RemoteManager.ProcessChanged += OnProcessChanged;
        }

        private void OnProcessChanged(object sender, ProcessChangedArgs e)
        {
            if (e.TerminalId != Terminal.Id || e.RunTaskType != TaskType)
            {
                return;
            }
            // The terminal's percent is used as is, unlike the log tasks, which scale it into half
            // the bar.
            ProgressPercent = e.Percent;
            if (e.RunTaskStatus != Protocol.Infrastructures.TaskStatus.Progressing)
            {
                RemoteManager.ProcessChanged -= OnProcessChanged;
            }

            TaskStatus = new TaskStatusInfo(e.RunTaskType, e.RunTaskStatus, e.RunDetailType);
        }
    }
}
