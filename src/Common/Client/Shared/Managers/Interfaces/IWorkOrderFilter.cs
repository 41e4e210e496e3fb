using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A page of work orders: time range, patient, source and state, organizations and terminals.
    /// </summary>
    public interface IWorkOrderFilter : ILimitCountFilter
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }

        string PatientName { get; }

        string PatientIdentityCardId { get; }

        string SourceName { get; }

        IEnumerable<WorkOrderSource> WorkOrderSources { get; }

        IEnumerable<WorkOrderState> WorkOrderStates { get; }

        IEnumerable<string> OrganizationIds { get; }

        IEnumerable<string> TerminalIds { get; }
    }
}
