/*
 * Base for remote-maintenance tasks, together with their status record. Subclasses set TaskType,
 * drive ProgressPercent and TaskStatus from manager events, and override Excute, Cancel and
 * TaskReconnect. Only a TaskStatus change raises StateChanged, and that also resets a no-response
 * counter. CheckResponse runs a one-second watchdog that calls SetTaskStatus when the counter
 * reaches the limit, so a subclass overriding SetTaskStatus decides what a stalled task does.
 */
using System;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class RmTask
    {
        /// <summary>
        /// Seconds without a state change before the watchdog gives up.
        /// </summary>
        private const int NoResponseMaxTime = 20;
        private int _responseTime;

        protected IRemoteManagementManager RemoteManager;
        private double _progressPercent;
        private TaskStatusInfo _taskStatus;

        public TaskType TaskType { get;
            protected set; }

        public double ProgressPercent
        {
            get { return _progressPercent; }
            protected set
            {
                // Setting progress raises no event, so the tasks here set it before TaskStatus so
                // that the event reports the new value.
                if (!_progressPercent.Equals(value))
                {
                    _progressPercent = value;
                }
            }
        }

        public TaskStatusInfo TaskStatus
        {
            get { return _taskStatus; }
            protected set
            {
                // TaskStatusInfo defines no equality of its own, so != compares references and
                // every new instance raises StateChanged, even one with the same values.
                if (_taskStatus!=value)
                {
                    _taskStatus = value;
                    OnStateChanged();
                }
            }
        }

        public TerminalDetail Terminal { get; }

        public event EventHandler StateChanged;
        private readonly System.Threading.ManualResetEvent _waitEvent = new System.Threading.ManualResetEvent(false);
        protected RmTask(TerminalDetail terminal)
        {
            RemoteManager = AppManager.Instance.GetManager<IRemoteManagementManager>();
            Terminal = terminal;
            _progressPercent = 0;
        }


        public virtual async System.Threading.Tasks.Task Cancel()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {

            });
        }


        public virtual async Task<RmTerminalStatus> Excute()
        {
            return await System.Threading.Tasks.Task.Run(() => RmTerminalStatus.UnknownError);
        }

        public virtual void TaskReconnect()
        {

        }
        protected void OnStateChanged()
        {
            ResetResponseTime();
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void CheckResponse()
        {
            ResetResponseTime();
            _waitEvent.Reset();
            System.Threading.Tasks.Task.Run(() =>
            {
                // Each second the wait times out adds one. At the 20th, SetTaskStatus runs and the
                // event is set, so the loop ends; StopCheckResponseTime sets the same event to end
                // it early.
                while (!_waitEvent.WaitOne(TimeSpan.FromSeconds(1)))
                {
                    _responseTime++;
                    if (_responseTime >= NoResponseMaxTime)
                    {
                        SetTaskStatus();
                        _waitEvent.Set();
                    }
                }
            });
        }

        protected virtual void SetTaskStatus()
        {
            
        }

        private void ResetResponseTime()
        {
            _responseTime = 0;
        }

        public void StopCheckResponseTime()
        {
            _waitEvent.Set();
        }
    }

    /// <summary>
    /// Immutable snapshot of task type, status and detail; the tasks build a new one for every
    /// change.
    /// </summary>
    public class TaskStatusInfo
    {
        public TaskType TaskType { get; }
        public Alsaren.miviVel.Protocol.Infrastructures.TaskStatus TaskStatus { get;}
        public DetailType DetailType {get;}

        public TaskStatusInfo(TaskType taskType, Alsaren.miviVel.Protocol.Infrastructures.TaskStatus taskStatus, DetailType detailType)
        {
            TaskType = taskType;
            TaskStatus = taskStatus;
            DetailType = detailType;
        }
    }
}
