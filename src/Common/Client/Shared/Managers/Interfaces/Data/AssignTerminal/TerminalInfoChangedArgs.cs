/*
 * Event data for a change to a terminal's description and cover pictures. The items and
 * recommended poster name go to the TerminalCoverIamgeChangedArgs base constructor, and this class
 * adds the terminal id and description, both read-only.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// A terminal's description and cover pictures changed.
    /// </summary>
    public class TerminalInfoChangedArgs : TerminalCoverIamgeChangedArgs
    {
        public string TerminalId { get; }

        public string Description { get; }

        public TerminalInfoChangedArgs(string terminalId, string description, IEnumerable<TerminalCoverImageItem> items, string recommendedPosterName)
            : base(items, recommendedPosterName)
        {
            TerminalId = terminalId;
            Description = description;
        }
    }
}
