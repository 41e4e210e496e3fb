/*
 * Downloads a log archive produced on the terminal to a local file, as the second half of a log
 * fetch. Excute asks the manager for the file named by the last path segment of the token and
 * reports progress through OnProgress. A cancellation token source created for each run lets
 * Cancel stop the transfer. Progress is mapped into the upper half of the bar.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using DetailType = Alsaren.miviVel.Protocol.Infrastructures.DetailType;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class DownloadLogTask : RmTask
    {
        private readonly string _fileToken;
        private readonly string _downloadFile;
        private CancellationTokenSource _cancelTokenSource;
        private readonly double _minProcess = 0.5;
        private readonly double _maxProcess = 1;
        public DownloadLogTask(TerminalDetail terminal, string downloadFile, string fileToken) : base(terminal)
        {
            TaskType = TaskType.GetLog;
            _downloadFile = downloadFile;
            _fileToken = fileToken;
        }

        public override async System.Threading.Tasks.Task Cancel()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                if (_cancelTokenSource != null)
                {
                    _cancelTokenSource.Cancel();
                    _cancelTokenSource = null;
                }

                ProgressPercent = 0;
            });
        }

        public override void TaskReconnect()
        {
            // A partial file left by the interrupted run is deleted before the download restarts.
            if (File.Exists(_downloadFile))
            {
                File.Delete(_downloadFile);
            }
            ReDownloadLog();
        }

        private async void ReDownloadLog()
        {
            await Excute();
        }

        public override async Task<RmTerminalStatus> Excute()
        {
            try
            {
                _cancelTokenSource = new CancellationTokenSource();
                ProgressPercent = _minProcess;
                TaskStatus = new TaskStatusInfo(TaskType.GetLog, Protocol.Infrastructures.TaskStatus.Progressing,
                    DetailType.DownloadLog);
                // Only the part after the last '/' is sent; a token with no '/' is used whole.
                await RemoteManager.GetFileAsync(_fileToken.Split('/').Last(), _downloadFile,
                    OnProgress, _cancelTokenSource);
                return RmTerminalStatus.Success;
            }
            catch (Exception e)
            {
                // A failure whose message is exactly "Process canceled" is treated as a cancel and
                // leaves the status unchanged; any other error marks the task Failed. Both paths
                // log the error and return UnknownError.
                if (e.Message != "Process canceled")
                {
                    TaskStatus = new TaskStatusInfo(TaskType.GetLog,
                    Protocol.Infrastructures.TaskStatus.Failed, DetailType.DownloadLogError);
                }
                
                Logger.WriteLineError($"get terminal log failed:{e}");
                return RmTerminalStatus.UnknownError;
            }
            
        }
        private void OnProgress(double d)
        {

            // Maps the download fraction d from 0..1 onto 0.5..1. For example, d = 0.4 gives 0.5 +
            // 0.5 × 0.4 = 0.7, and d = 1 reaches 1, which switches the status to Finished with
            // GetLogSuccess.
            ProgressPercent = _minProcess + (_maxProcess - _minProcess) * d;
            if (ProgressPercent < 1)
            {
                TaskStatus = new TaskStatusInfo(TaskType.GetLog, Protocol.Infrastructures.TaskStatus.Progressing,
                    DetailType.DownloadLog);
                
            }
            else
            {
                TaskStatus = new TaskStatusInfo(TaskType.GetLog, Protocol.Infrastructures.TaskStatus.Finished,
                    DetailType.GetLogSuccess);
            }

        }
    }
}
