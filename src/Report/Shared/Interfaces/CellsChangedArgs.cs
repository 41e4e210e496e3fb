using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// The cells a grid gained and lost in one change, keyed by their positions.
    /// </summary>
    public class CellsChangedArgs : EventArgs
    {
        public IEnumerable<KeyValuePair<CellPostion, ICell>> AddedCells { get; }

        public IEnumerable<KeyValuePair<CellPostion, ICell>> RemovedCells { get; }

        public CellsChangedArgs(IEnumerable<KeyValuePair<CellPostion, ICell>> addedCells, IEnumerable<KeyValuePair<CellPostion, ICell>> removedCells)
        {
            AddedCells = addedCells;
            RemovedCells = removedCells;
        }
    }
}
