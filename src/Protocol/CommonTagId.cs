namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Common tag ids run from 120001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum CommonTagId
    {
        Description = 120001,
        OrganizationInfo = 120002,
        OrganizationId = 120003,
        OrganizationName = 120004,
        OrganizationDescription = 120005,
        TerminalInfo = 120006,
        TerminalId = 120007,
        TerminalName = 120008,
        TerminalDescription = 120009,
        IsShared = 120010,
        AccountId = 120011,
        AccountName = 120012,
        SessionId = 120013,
        LoginSource = 120014,
        ClientAccountMessage = 120015
    }
}
