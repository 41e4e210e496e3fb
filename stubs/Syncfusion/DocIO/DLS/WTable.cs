// Stand-in for Syncfusion.DocIO.DLS.WTable of the paid Syncfusion DocIO package: rows of cells,
// written with a fixed layout so the cell widths hold.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WTable : Entity, IWTable
    {
        private readonly List<WTableRow> _rows = new List<WTableRow>();
        private WTableStyle _style;

        internal WTable()
        {
        }

        public IReadOnlyList<WTableRow> Rows => _rows;

        public RowFormat TableFormat { get; } = new RowFormat();

        public WTableRow FirstRow => _rows.Count > 0 ? _rows[0] : null;

        public WTableCell LastCell
        {
            get
            {
                if (_rows.Count == 0)
                {
                    return null;
                }
                var cells = _rows[_rows.Count - 1].Cells;
                return cells.Count > 0 ? cells[cells.Count - 1] : null;
            }
        }

        /// <summary>
        /// The style of this table, made the first time it is asked for.
        /// </summary>
        public WTableStyle GetStyle()
        {
            return _style ?? (_style = new WTableStyle());
        }

        internal WTableStyle Style => _style;

        /// <summary>
        /// Replaces the rows with rowsCount rows of columnsCount cells, each holding one empty
        /// paragraph; the columns share the width the table has room for.
        /// </summary>
        public void ResetCells(int rowsCount, int columnsCount)
        {
            _rows.Clear();
            var width = GetOwnerWidth() / columnsCount;
            for (var i = 0; i < rowsCount; i++)
            {
                var row = new WTableRow(this);
                for (var j = 0; j < columnsCount; j++)
                {
                    row.AddCell(width);
                }
                _rows.Add(row);
            }
        }

        /// <summary>
        /// Lets the table flow with the text. A table here is never given an absolute position, so
        /// it already flows and there is nothing to take away.
        /// </summary>
        public void RemoveAbsPosition()
        {
        }

        public void ApplyHorizontalMerge(int rowIndex, int startCellIndex, int endCellIndex)
        {
            var cells = _rows[rowIndex].Cells;
            cells[startCellIndex].CellFormat.HorizontalMerge = CellMerge.Start;
            for (var i = startCellIndex + 1; i <= endCellIndex; i++)
            {
                cells[i].CellFormat.HorizontalMerge = CellMerge.Continue;
            }
        }

        public void ApplyVerticalMerge(int columnIndex, int startRowIndex, int endRowIndex)
        {
            _rows[startRowIndex].Cells[columnIndex].CellFormat.VerticalMerge = CellMerge.Start;
            for (var i = startRowIndex + 1; i <= endRowIndex; i++)
            {
                _rows[i].Cells[columnIndex].CellFormat.VerticalMerge = CellMerge.Continue;
            }
        }

        /// <summary>
        /// A table in a cell has the cell's width; elsewhere it has the page's width between the
        /// margins of its section.
        /// </summary>
        private float GetOwnerWidth()
        {
            if (Owner is WTableCell cell)
            {
                return cell.Width;
            }
            for (var entity = Owner; entity != null; entity = entity.Owner)
            {
                if (entity is WSection section)
                {
                    return section.PageSetup.ClientWidth;
                }
            }
            return new WPageSetup().ClientWidth;
        }
    }
}
