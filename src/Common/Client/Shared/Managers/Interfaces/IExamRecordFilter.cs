using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A page of exam records: time range, keyword, organizations, terminals and state.
    /// </summary>
    public interface IExamRecordFilter : ILimitCountFilter
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }

        IEnumerable<string> OrganizationIds { get; }

        IEnumerable<string> TerminalIds { get; }

        bool AssignedToMe { get; set; }

        RecordFilterType ExamRecordState { get; set; }
    }
}
