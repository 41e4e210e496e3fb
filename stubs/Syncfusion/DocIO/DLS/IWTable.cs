// Stand-in for Syncfusion.DocIO.DLS.IWTable of the paid Syncfusion DocIO package.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// Only the table members used here; Syncfusion's declares more.
    /// </summary>
    public interface IWTable : IEntity
    {
        IReadOnlyList<WTableRow> Rows { get; }

        RowFormat TableFormat { get; }

        WTableRow FirstRow { get; }

        WTableCell LastCell { get; }

        WTableStyle GetStyle();

        void ResetCells(int rowsCount, int columnsCount);

        void RemoveAbsPosition();

        void ApplyHorizontalMerge(int rowIndex, int startCellIndex, int endCellIndex);

        void ApplyVerticalMerge(int columnIndex, int startRowIndex, int endRowIndex);
    }
}
