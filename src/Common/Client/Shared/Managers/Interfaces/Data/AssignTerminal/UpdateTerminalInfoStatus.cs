/*
 * Outcomes of updating terminal info: success, changed by others, failed.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    public enum UpdateTerminalInfoStatus
    {
        Success,
        ChangedByOthers,
        Failed
    }
}
