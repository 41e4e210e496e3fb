/*
 * Event arguments for a course's terminal live. They name the terminal and the data source type,
 * and say whether the live is active and whether the change moves the live to another terminal.
 * All five values are read-only once constructed.
 */
using System;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// The terminal live of a course turned on or off, or switched to another terminal.
    /// </summary>
    public class CourseTerminalLiveActiveChangedArgs : EventArgs
    {
        public string CourseId { get; }

        public LiveDataSourceType LiveDataSourceType { get; }

        public string TerminalId { get; }

        public bool IsActive { get; }

        public bool IsSwitchTerminal { get; }

        public CourseTerminalLiveActiveChangedArgs(string courseId, LiveDataSourceType liveDataSourceType, string terminalId, bool isActive, bool isSwitchTerminal)
        {
            CourseId = courseId;
            LiveDataSourceType = liveDataSourceType;
            TerminalId = terminalId;
            IsActive = isActive;
            IsSwitchTerminal = isSwitchTerminal;
        }
    }
}
