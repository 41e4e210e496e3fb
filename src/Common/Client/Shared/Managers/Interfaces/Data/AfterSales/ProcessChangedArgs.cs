/*
 * Event data reporting one task's progress on one terminal. It carries the task type, status,
 * detail type, fraction done and a file token. Every value is fixed by the constructor and exposed
 * read-only.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// Progress of a remote-maintenance task on a terminal.
    /// </summary>
    public class ProcessChangedArgs : EventArgs
    {
        public string TerminalId { get; }

        public TaskType RunTaskType { get; }

        public TaskStatus RunTaskStatus { get; }

        public DetailType RunDetailType { get; }

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        public double Percent { get; }

        public string FileToken { get; }

        /// <summary>
        /// Values are stored as given with no checks. A percent outside 0 to 1, or null ids and
        /// tokens, pass straight through to handlers.
        /// </summary>
        public ProcessChangedArgs(string terminalId, TaskType runTaskType, TaskStatus runTaskStatus, DetailType runDetailType, double percent, string fileToken)
        {
            TerminalId = terminalId;
            RunTaskType = runTaskType;
            RunTaskStatus = runTaskStatus;
            RunDetailType = runDetailType;
            Percent = percent;
            FileToken = fileToken;
        }
    }
}
