using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// A new cover picture for a terminal: the picked picture in its sizes, or the name of a
    /// recommended poster.
    /// </summary>
    public class TerminalCoverIamgeChangedArgs : EventArgs
    {
        public IEnumerable<TerminalCoverImageItem> Items { get; }

        public string RecommendedPosterName { get; }

        public TerminalCoverIamgeChangedArgs(IEnumerable<TerminalCoverImageItem> items, string recommendedPosterName)
        {
            Items = items;
            RecommendedPosterName = recommendedPosterName;
        }
    }
}
