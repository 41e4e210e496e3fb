using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// Outcome of adding a terminal: the ids are empty unless Result is Success.
    /// </summary>
    public class AddTerminalResultInfo
    {
        public AssignResult Result { get; }

        public string TerminalId { get; }

        public string OrganizationId { get; }

        public string FileToken { get; }

        public AddTerminalResultInfo(AssignResult result, string terminalId, string organizationId, string fileToken)
        {
            Result = result;
            TerminalId = terminalId;
            OrganizationId = organizationId;
            FileToken = fileToken;
        }
    }
}
