/*
 * Has a terminal gather its logs for a range of days and report back a file token, as the first
 * half of a log fetch. Excute subscribes to ProcessChanged and sends the request through the
 * script engine or the direct request, depending on the terminal. OnProcessChanged then maps
 * progress into the lower half of the bar, keeps the latest non-empty file token and republishes
 * each status until a non-progressing one arrives.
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
    class GetLogTask : RmTask
    {
        private readonly double _minProcess;
        private readonly double _maxProcess = 0.5;
        private readonly DateTime _from;
        private readonly DateTime _to;

        public GetLogTask(TerminalDetail terminal, DateTime from, DateTime to) : base(terminal)
        {
            TaskType = TaskType.GetLog;
            // Both ends are cut to whole days. The end moves to the midnight after its day so that
            // day is included in full, except within a day of DateTime.MaxValue, where adding a
            // day would overflow.
            _from = from.Date;

            TimeSpan oneDay=TimeSpan.FromDays(1);
            _to = to.Date< DateTime.MaxValue-oneDay ? to.Date + oneDay:to.Date;
        }

        public string FileToken { get; private set; }
        public override async System.Threading.Tasks.Task Cancel()
        {
           
            try
            {
                ProgressPercent = 0;
                // The handler is removed in finally, so it is dropped even when the cancel request
                // throws.
                await RemoteManager.SendCancelRequest(Terminal.Id, TaskType.GetLog, Protocol.Infrastructures.TaskStatus.Canceled, DetailType.GetLogCancel);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Cancel get log task failed:{e}");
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
                if (Terminal.IsValidForScriptEngineRemoteMaintain())
                {
                    var parameters = new List<AdditionParameterMessage>
                    {
                        new AdditionParameterMessage("BeginTime", "string", _from.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)),
                        new AdditionParameterMessage("EndTime", "string", _to.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)),
                    };
                    return await RemoteManager.RunScriptAsync(Terminal.Id, Terminal.MainVersion, parameters, RemoteMaintenanceType.GetLog);
                }
                return await RemoteManager.SendGetLogRequest(Terminal.Id, _from, _to);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Send get log request failed:{e}");
                RemoteManager.ProcessChanged -= OnProcessChanged;
                return RmTerminalStatus.UnknownError;
            }
        }

        public override void TaskReconnect()
        {
            ReGetLog();
        }

        private async void ReGetLog()
        {
            await Excute();
        }

       
        private void OnProcessChanged(object sender, ProcessChangedArgs e)
        {
            if (e.TerminalId != Terminal.Id || e.RunTaskType != TaskType)
            {
                return;
            }
            // _minProcess is left at 0, so e.Percent is scaled onto 0..0.5; for example, 0.6 gives
            // 0.3.
            ProgressPercent = _minProcess + (_maxProcess - _minProcess) * e.Percent;
            if (e.RunTaskStatus != Protocol.Infrastructures.TaskStatus.Progressing)
            {
                RemoteManager.ProcessChanged -= OnProcessChanged;
            }
            // A later event without a token does not clear a token already received.
            if (!string.IsNullOrEmpty(e.FileToken))
            {
                FileToken = e.FileToken;
            }

            TaskStatus = new TaskStatusInfo(e.RunTaskType, e.RunTaskStatus, e.RunDetailType);
        }

       
    }
}
