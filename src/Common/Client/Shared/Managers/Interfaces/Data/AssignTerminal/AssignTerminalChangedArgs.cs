using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// A terminal added to (IsAdd) or removed from the account.
    /// </summary>
    public class AssignTerminalChangedArgs : EventArgs
    {
        public bool IsAdd { get; }

        public TerminalInfo TerminalInfo { get; }

        public AssignTerminalChangedArgs(bool isAdd, TerminalInfo terminalInfo, OrganizationInfo organizationInfo)
        {
            IsAdd = isAdd;
            TerminalInfo = terminalInfo;
        }
    }
}
