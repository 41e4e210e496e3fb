/*
 * Carries a CheckResult for a terminal name, set once by the constructor. The terminal and
 * organization arguments default to null.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// Whether a terminal name exists.
    /// </summary>
    public class CheckTerminalResultInfo
    {
        public CheckResult Result { get; }

        public CheckTerminalResultInfo(CheckResult result, TerminalInfo terminalInfo = null, OrganizationInfo organizationInfo = null)
        {
            Result = result;
        }
    }
}
