namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// Whether a terminal name exists; the terminal and its organization come with Exist.
    /// </summary>
    public class CheckTerminalResultInfo
    {
        public CheckResult Result { get; }

        public TerminalInfo TerminalInfo { get; }

        public OrganizationInfo OrganizationInfo { get; }

        public CheckTerminalResultInfo(CheckResult result, TerminalInfo terminalInfo = null, OrganizationInfo organizationInfo = null)
        {
            Result = result;
            TerminalInfo = terminalInfo;
            OrganizationInfo = organizationInfo;
        }
    }
}
