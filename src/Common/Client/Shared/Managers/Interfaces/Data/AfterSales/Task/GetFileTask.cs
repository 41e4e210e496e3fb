/*
 * Fetches a terminal's logs for a date range into a zip file under a local folder by chaining two
 * subtasks. A GetLogTask first has the terminal gather the logs and hand back a file token, then a
 * DownloadLogTask downloads that file. OnStateChanged forwards each subtask's progress and status
 * as this task's own; when the get-log step finishes, it starts the download and drops the first
 * subtask. The base watchdog started by Excute and TaskReconnect fails the whole task and cancels
 * whichever subtask is still held.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class GetFileTask:RmTask
    {
        public GetFileTask(TerminalDetail terminal, DateTime startTime, DateTime endTime, string downloadFolder) : base(terminal)
        {
            From = startTime;
            To = endTime;
            TaskType = TaskType.GetLog;
            _downloadFolder = downloadFolder;
            _getLog = new GetLogTask(terminal,startTime,endTime);
            _getLog.StateChanged += OnStateChanged;
        }

        public DateTime From { get; }
        public DateTime To { get; }
        private readonly string _downloadFolder;
        private GetLogTask _getLog;
        private DownloadLogTask _downloadLog;
        private string _downloadFilePatch;

        private string _fileToken;
        

        private void UpdateDownloadFilePath()
        {
            // The file lands in a subfolder named Name(Description) and is named From~To, with
            // yyyy-MM-dd dates and a .zip extension.
            var terminalName = $"{Terminal.Name}({Terminal.Description})";
            var fileName = $"{From:yyyy-MM-dd}~{To:yyyy-MM-dd}.zip";
            _downloadFilePatch = Path.Combine(_downloadFolder,terminalName ,fileName);
        }

        public override async System.Threading.Tasks.Task Cancel()
        {
            if (_getLog != null)
            {
                _getLog.StateChanged -= OnStateChanged;
                await  _getLog.Cancel();
            }

            if (_downloadLog != null)
            {
                _downloadLog.StateChanged -= OnStateChanged;
                await _downloadLog.Cancel();
            }
        }

        
        public override async Task<RmTerminalStatus> Excute()
        {
            CheckResponse();
            return await _getLog.Excute();
        }

        public override void TaskReconnect()
        {
            CheckResponse();
            // While _getLog is still held the first step is unfinished, so progress restarts at 0
            // and the parameterless base OnStateChanged raises StateChanged before the log request
            // is resent. Otherwise only the download is restarted.
            if (_getLog != null)
            {
                ProgressPercent = 0;
                OnStateChanged();
                _getLog.TaskReconnect();

            }
            else if(_downloadLog!=null)
            {
                _downloadLog.TaskReconnect();
            }
        }

        protected override async void SetTaskStatus()
        {
            try
            {
                // Runs when the watchdog sees no state change for its limit: the task is marked
                // Failed, and each remaining subtask is cancelled and released.
                TaskStatus = new TaskStatusInfo(TaskType.GetLog,
                    Protocol.Infrastructures.TaskStatus.Failed, DetailType.GetLogError);

                if (_getLog != null)
                {
                    await _getLog.Cancel();
                    _getLog = null;
                }

                if (_downloadLog != null)
                {
                    await _downloadLog.Cancel();
                    _downloadLog = null;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Task Run TimeOut Error:{e}");
            }
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
           
            if (sender is GetLogTask getLogTask)
            {
                // Progress is copied before status because setting TaskStatus is what raises this
                // task's StateChanged, so listeners see both values together.
                ProgressPercent = getLogTask.ProgressPercent;
               TaskStatus = getLogTask.TaskStatus;
                if (TaskStatus.TaskStatus == Protocol.Infrastructures.TaskStatus.Finished)
                {
                    // The token must be read here, before _getLog is dropped, since the download
                    // step is built from it.
                    _fileToken = getLogTask.FileToken;
                    RunDownloadLogTask();
                    _getLog.StateChanged -= OnStateChanged;
                    _getLog = null;
                }
            }

            if (sender is DownloadLogTask downloadLogTask)
            {
                ProgressPercent = downloadLogTask.ProgressPercent;
                TaskStatus = downloadLogTask.TaskStatus;
                if (TaskStatus.TaskStatus == Protocol.Infrastructures.TaskStatus.Finished)
                {
                    _downloadLog.StateChanged -= OnStateChanged;
                    _getLog = null;
                }
            }


        }

        private async void RunDownloadLogTask()
        {
            UpdateDownloadFilePath();
            Logger.WriteLineInfo($"Get file token:{_fileToken}, _downloadFilePatch:{_downloadFilePatch}");
            _downloadLog = new DownloadLogTask(Terminal, _downloadFilePatch, _fileToken);
            _downloadLog.StateChanged += OnStateChanged;
            await _downloadLog.Excute();
        }
    }
}
