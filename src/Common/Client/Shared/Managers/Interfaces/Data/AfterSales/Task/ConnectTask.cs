/*
 * Runs a remote-maintenance connect for one terminal and turns the manager's progress events into
 * task status. Excute checks the terminal version, subscribes to ProcessChanged, starts a
 * ten-second watchdog and sends the connect request. A non-success reply fails the task at once;
 * otherwise later ProcessChanged events for this terminal and task type carry progress until a
 * non-progressing status arrives. The handler and the failure path both set the wait event, which
 * stops the watchdog, and both unsubscribe the handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class ConnectTask : RmTask
    {
        private readonly ManualResetEvent _waitEvent = new ManualResetEvent(false);
        private int _connectTimeOut = 10;
        /// <summary>
        /// Set by Cancel; a connect the terminal still completes afterwards is disconnected again.
        /// </summary>
        private volatile bool _isCancelled;

        public ConnectTask(TerminalDetail terminal) : base(terminal)
        {
            TaskType = TaskType.Connect;
        }

        /// <summary>
        /// 开始执行远维连接，如果失败只取消进度条
        /// </summary>
        public override async Task<RmTerminalStatus> Excute()
        {
            RmTerminalStatus status;
           if(Terminal.IsValidForRemoteMaintain())
            {
                // Subscribing before the request goes out means no progress event sent in reply
                // can be missed.
                RemoteManager.ProcessChanged += OnProcessChanged;
                CheckConnectTime();
                status = await RemoteManager.SendConnectRequestAsync(Terminal.Id);
                if (status != RmTerminalStatus.Success)
                {
                    StopConnect(status);
                }
            }
            else
            {
                status = RmTerminalStatus.TerminalVersionNotMatch;
                TaskStatus = new TaskStatusInfo(TaskType.Connect, Protocol.Infrastructures.TaskStatus.Failed,DetailType.VersionError);
            }
            
            return status;
        }

        public override System.Threading.Tasks.Task Cancel()
        {
            _isCancelled = true;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void OnProcessChanged(object sender, ProcessChangedArgs e)
        {
            // Events for other terminals or other task types arrive on the same manager event and
            // are ignored here.
            if (e.TerminalId != Terminal.Id || e.RunTaskType != TaskType)
            {
                return;
            }

            if (_isCancelled)
            {
                // After Cancel, percent and status are left untouched and only a final status ends
                // the wait. A Finished status is followed by a disconnect whose result is not
                // awaited.
                if (e.RunTaskStatus != Protocol.Infrastructures.TaskStatus.Progressing)
                {
                    RemoteManager.ProcessChanged -= OnProcessChanged;
                    _waitEvent.Set();
                    if (e.RunTaskStatus == Protocol.Infrastructures.TaskStatus.Finished)
                    {
                        RemoteManager.SendDisconnectRequestAsync(Terminal.Id);
                    }
                }
                return;
            }

            
            ProgressPercent = e.Percent;
            if (e.RunTaskStatus != Protocol.Infrastructures.TaskStatus.Progressing)
            {
                RemoteManager.ProcessChanged -= OnProcessChanged;
                _waitEvent.Set();
            }

            TaskStatus = new TaskStatusInfo(e.RunTaskType, e.RunTaskStatus, e.RunDetailType);
        }

        private void StopConnect(RmTerminalStatus status)
        {
            _waitEvent.Set();
            // TerminalBusy maps to its own detail type; every other non-success reply maps to
            // ConnectedError.
            if (status == RmTerminalStatus.TerminalBusy)
            {
                TaskStatus = new TaskStatusInfo(TaskType.Connect, Protocol.Infrastructures.TaskStatus.Failed,
                    DetailType.TerminalBusy);
            }
            else
            {
                TaskStatus = new TaskStatusInfo(TaskType.Connect, Protocol.Infrastructures.TaskStatus.Failed,
                    DetailType.ConnectedError);
            }
            RemoteManager.ProcessChanged -= OnProcessChanged;
        }

        /// <summary>
        /// 连接过程不超过十秒
        /// </summary>
        private void CheckConnectTime()
        {
            _waitEvent.Reset();
            System.Threading.Tasks.Task.Run(() =>
            {
                // Counts the field down once per second while the wait event stays unset. With its
                // start value of 10, ten silent seconds fail the task with ConnectedError and drop
                // the handler. Setting the wait event from the handler or StopConnect ends the
                // loop earlier.
                while (!_waitEvent.WaitOne(TimeSpan.FromSeconds(1)))
                {
                    _connectTimeOut--;
                    if (_connectTimeOut <= 0)
                    {
                        RemoteManager.ProcessChanged -= OnProcessChanged;
                        TaskStatus = new TaskStatusInfo(TaskType.Connect, Protocol.Infrastructures.TaskStatus.Failed,
                            DetailType.ConnectedError);
                        return;
                    }
                }
            });
        }
    }
}
