/*
 * Carries the AssignResult of an add-terminal request, set once by the constructor and read-only
 * afterwards.
 */
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// Outcome of adding a terminal.
    /// </summary>
    public class AddTerminalResultInfo
    {
        public AssignResult Result { get; }

        public AddTerminalResultInfo(AssignResult result, string terminalId, string organizationId, string fileToken)
        {
            Result = result;
        }
    }
}
