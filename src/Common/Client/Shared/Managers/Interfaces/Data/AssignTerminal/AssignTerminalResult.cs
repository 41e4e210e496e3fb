using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// The outcome of assigning a terminal by its unique id; CanEditInfo tells whether the account
    /// may then edit the terminal's information.
    /// </summary>
    public class AssignTerminalResult
    {
        public AssignResult Result { get; }

        public bool CanEditInfo { get; }

        public AssignTerminalResult(AssignResult result, bool canEditInfo)
        {
            Result = result;
            CanEditInfo = canEditInfo;
        }
    }
}
