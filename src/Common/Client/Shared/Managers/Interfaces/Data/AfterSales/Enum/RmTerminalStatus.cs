namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum
{
    /// <summary>
    /// The server's answer to a remote-maintenance request for a terminal.
    /// </summary>
    public enum RmTerminalStatus
    {
        Success,
        TerminalNotFound,
        TerminalBusy,
        TerminalVersionNotMatch,
        UnknownError
    }
}
