/*
 * Models a report table as row and column definition lists plus a dictionary that maps each cell's
 * rectangle (top-left row and column with row and column spans) to its cell. Growing, merging and
 * splitting rewrite that dictionary by removing entries and re-adding them under new or updated
 * positions. They then fix cell borders and raise CellsChanged with the added and removed pairs,
 * while DeleteRow only rewrites the dictionary. Row and column list changes are forwarded through
 * callbacks handed to NotificationList. GetCell, a linear scan for the cell whose span covers a
 * coordinate, is the shared lookup for the split and border code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Models {
    /// <summary>
    /// A coordinate inside a spanning cell has no key of its own; lookups by coordinate go through
    /// GetCell, which tests each key's span rectangle.
    /// </summary>
    public class RTGrid : Element, IGrid {
        public event EventHandler<CollectionChangedArgs<RTColumnDefinition>> ColumnDefinitionCollectionChanged;
        public event EventHandler<CollectionChangedArgs<RTRowDefinition>> RowDefinitionCollectionChanged;
        /// <summary>
        /// Raised by SetCells, MergeCell and each SplitRow or SplitColumn pass; a moved or resized
        /// cell appears in both lists, removed under its old position and added under its new one.
        /// </summary>
        public event EventHandler<CellsChangedArgs> CellsChanged;

        /// <summary>
        /// Not readonly because the Cells setter and Clone can swap in a whole dictionary. Keys are
        /// CellPostion objects whose fields DeleteRow changes in place, so a key is only changed
        /// while it is out of the dictionary.
        /// </summary>
        private Dictionary<CellPostion, ICell> _cells;
        private readonly NotificationList<RTColumnDefinition> _columnDefinitions;
        private readonly NotificationList<RTRowDefinition> _rowDefinitions;

        public RTGrid(IReportElement parent)
            : base(parent) {
            HorizontalAlignment = HorizontalLayout.Left;
            ElementType = ElementType.RTGrid;
            // Both lists call back into this grid on change, so the grid can re-raise their
            // changes as its own events.
            _columnDefinitions = new NotificationList<RTColumnDefinition>(this.OnColumnDefinitionsCollectionChangedCallback, 4);
            _rowDefinitions = new NotificationList<RTRowDefinition>(OnRowDefinitionsCollectionChangedCallback, 4);
            _cells = new Dictionary<CellPostion, ICell>();
        }

        /// <summary>
        /// Returns a new list on every call, so adding to or removing from it does not change the
        /// grid; callers in loops, such as SetCells, build a copy each time.
        /// </summary>
        public IReadOnlyList<RTColumnDefinition> ColumnDefinitions {
            get { return _columnDefinitions.ToList(); }
        }
        public IReadOnlyList<RTRowDefinition> RowDefinitions {
            get { return _rowDefinitions.ToList(); }
        }

        /// <summary>
        /// The setter casts, so a value that is not a Dictionary&lt;CellPostion, ICell&gt; throws
        /// InvalidCastException; the dictionary is then used directly, not copied.
        /// </summary>
        public IReadOnlyDictionary<CellPostion, ICell> Cells {
            get { return _cells; }
            set {
                if (_cells != value) {
                    _cells = (Dictionary<CellPostion, ICell>)value;
                }
            }
        }

        /// <summary>
        /// Flattens every element inside every cell; excluded from JSON because it is derived from
        /// Cells.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<IElement> Elements
        {
            get { return _cells.Values.SelectMany(v => v.GetAllElements()).ToList(); }
        }

        /// <summary>
        /// Removes the row definition at index, then rewrites every cell that reaches that row or
        /// below, leaving cells that end above it alone. A cell starting at index is dropped even
        /// when it spans further rows, one starting above and reaching it loses a row of span, and
        /// one starting below moves up a row. Example with index 2: row 1 span 3 becomes row 1 span
        /// 2, row 3 becomes row 2, and row 2 span 2 is dropped.
        /// </summary>
        public void DeleteRow(int index) {
            _rowDefinitions.RemoveAt(index);

            // Iterates a snapshot because entries are removed and re-added inside the loop.
            foreach (var cellItem in _cells.ToList()) {
                var rowIndex = cellItem.Key.Row;
                if (rowIndex + cellItem.Key.RowSpan - 1 >= index) {
                    // The key is taken out before its Row or RowSpan changes below and stored
                    // again afterwards, so the entry is filed under its updated fields.
                    _cells.Remove(cellItem.Key);
                    if (rowIndex != index) {
                        if (rowIndex < index) {
                            cellItem.Key.RowSpan--;
                        }
                        if (rowIndex > index) {
                            cellItem.Key.Row--;
                        }
                        _cells[cellItem.Key] = cellItem.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Arguments are inclusive grid indexes; out-of-range or reversed bounds return silently,
        /// and so does a range covering a single coordinate.
        /// </summary>
        public void MergeCell(int startRowIndex, int endRowIndex, int startColumnIndex, int endColumnIndex) {
            var rowCount = RowDefinitions.Count;
            var columnCount = ColumnDefinitions.Count;
            if (startRowIndex < 0 || startRowIndex > rowCount - 1 || endRowIndex < 0 || endRowIndex > rowCount - 1 || startColumnIndex < 0
                || startColumnIndex > columnCount - 1 || endColumnIndex < 0 || endColumnIndex > columnCount - 1 || startRowIndex > endRowIndex || startColumnIndex > endColumnIndex) {
                return;
            }
            if (endRowIndex <= startRowIndex && endColumnIndex <= startColumnIndex) {
                return;
            }

            // Selects cells by their top-left corner only: a cell starting inside the range is
            // removed even if its span reaches outside, and a cell starting outside is kept even
            // if it overlaps.
            var removedCells = _cells.Where(
                c => c.Key.Row >= startRowIndex && c.Key.Row <= endRowIndex && c.Key.Column >= startColumnIndex && c.Key.Column <= endColumnIndex).ToList();

            foreach (var cellItem in removedCells) {
                _cells.Remove(cellItem.Key);
            }
            // Example: rows 1 to 2 and columns 0 to 2 give one cell at (1, 0) spanning 2 rows and
            // 3 columns.
            var mergedRowSpan = endRowIndex - startRowIndex + 1;
            var mergedColumnSpan = endColumnIndex - startColumnIndex + 1;
            var mergedCellPosition = new CellPostion(startRowIndex, startColumnIndex, mergedRowSpan, mergedColumnSpan);
            var mergedCell = CreateCell();
            _cells.Add(mergedCellPosition, mergedCell);
            // Takes the merged cell's outer borders and background from the removed cells at its
            // corners.
            SetCellBordersAfterCellMerged(new KeyValuePair<CellPostion, ICell>(mergedCellPosition, mergedCell), removedCells);
            RaiseCellsChanged(new List<KeyValuePair<CellPostion, ICell>> {new KeyValuePair<CellPostion, ICell>(mergedCellPosition, mergedCell)}, removedCells);
        }

        /// <summary>
        /// Grows the grid to at least row by column, adding a 1x1 cell at each new coordinate;
        /// existing cells and definitions are untouched, and smaller arguments change nothing.
        /// Example: a 2x2 grid with SetCells(3, 3) gains cells at (0,2), (1,2), (2,0), (2,1) and
        /// (2,2).
        /// </summary>
        public void SetCells(int row, int column) {
            var addedCells = new List<KeyValuePair<CellPostion, ICell>>();
            for (var i = 0; i < row; i++) {
                for (var j = 0; j < column; j++) {
                    // Cells are created before definitions are added, so these counts still hold
                    // the old size; a coordinate is new when it lies in a new row or a new column.
                    if (i >= RowDefinitions.Count || j >= ColumnDefinitions.Count) {
                        var newCell = CreateCell();
                        var cellPosition = new CellPostion(i, j, 1, 1);
                        addedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                        _cells.Add(cellPosition, newCell);
                    }
                }
            }
            for (var i = RowDefinitions.Count; i < row; i++) {
                // New rows get height 20; new columns keep RTColumnDefinition's default width.
                _rowDefinitions.Add(new RTRowDefinition { Height = 20 });
            }

            for (var i = ColumnDefinitions.Count; i < column; i++) {
                _columnDefinitions.Add(new RTColumnDefinition());
            }
            SetCellBordersAfterSplitCell(addedCells);
            RaiseCellsChanged(addedCells, new List<KeyValuePair<CellPostion, ICell>>());
        }

        /// <summary>
        /// Row split runs first. Column split then works on the same position object, or on each
        /// row piece when the cell spans several rows and columns.
        /// </summary>
        public void SplitCell(CellPostion position, int rowCount, int columnCount) {
            // rowCount and columnCount are extra pieces: a cell is split into count + 1 parts in
            // that direction, and a count of zero or less skips it. This branch handles cells that
            // span in both directions.
            if (rowCount > 0 && columnCount > 0 && position.RowSpan > 1 && position.ColumnSpan > 1) {
                // Captured to bound the search for row pieces; since RowSpan is above 1, SplitRow
                // cuts the cell within its own rows and inserts no row definitions.
                var rowEnd = position.Row + position.RowSpan;
                SplitRow(position, rowCount);
                // Every row piece keeps the original Column and ColumnSpan, which is how they are
                // picked out for the column split.
                var pieces = _cells.Keys.Where(k => k.Column == position.Column && k.ColumnSpan == position.ColumnSpan
                    && k.Row >= position.Row && k.Row < rowEnd).ToList();
                foreach (var piece in pieces) {
                    SplitColumn(piece, columnCount);
                }
                return;
            }
            if (rowCount > 0) {
                SplitRow(position, rowCount);
            }
            if (columnCount > 0) {
                SplitColumn(position, columnCount);
            }
        }

        /// <summary>
        /// Matches by reference; returns null when the cell is not in the grid, because the default
        /// pair's key is null.
        /// </summary>
        public CellPostion GetCellPosition(ICell cell) {
            return _cells.FirstOrDefault(c => c.Value == cell).Key;
        }

        /// <summary>
        /// Returns the first key whose span rectangle contains the coordinate, so any coordinate
        /// inside a merged cell yields that cell; returns null when nothing covers it, as past the
        /// grid edge, which the border code relies on.
        /// </summary>
        public ICell GetCell(int rowIndex, int columnIndex) {
            return _cells.FirstOrDefault(c => c.Key.Row <= rowIndex && c.Key.RowSpan + c.Key.Row - 1 >= rowIndex && c.Key.Column <= columnIndex
                && c.Key.Column + c.Key.ColumnSpan - 1 >= columnIndex).Value;
        }

        /// <summary>
        /// Appends to the existing definitions rather than replacing them; Clone calls it on a
        /// fresh grid whose lists are empty.
        /// </summary>
        public void SetRowDefinitions(IEnumerable<RTRowDefinition> rowDefinitions) {
            _rowDefinitions.AddRange(rowDefinitions);
        }

        public void SetColumnDefinitions(IEnumerable<RTColumnDefinition> columnDefinitions) {
            _columnDefinitions.AddRange(columnDefinitions);
        }

        /// <summary>
        /// Splits one cell into rowCount + 1 rows. A single-row cell gets new grid rows inserted
        /// under it; a multi-row cell is cut into pieces within its own rows.
        /// </summary>
        private void SplitRow(CellPostion position, int rowCount) {
            var addedCells = new List<KeyValuePair<CellPostion, ICell>>();
            var removedCells = new List<KeyValuePair<CellPostion, ICell>>();
            var newAddedCells = new List<KeyValuePair<CellPostion, ICell>>();

            if (position.RowSpan == 1) {
                // Every cell below the split row, in any column, moves down rowCount rows and is
                // reported as removed under its old key and added under the new one.
                removedCells = _cells.Where(c => c.Key.Row > position.Row).ToList();
                foreach (var cellItem in removedCells) {
                    _cells.Remove(cellItem.Key);
                }

                foreach (var cellItem in removedCells) {
                    var newCellPosition = new CellPostion(cellItem.Key.Row + rowCount, cellItem.Key.Column, cellItem.Key.RowSpan, cellItem.Key.ColumnSpan);
                    var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cellItem.Value);
                    addedCells.Add(newCellItem);
                    _cells.Add(newCellItem.Key, newCellItem.Value);
                }
                // New rows copy the split row's height, so the split row keeps its own height and
                // the grid grows taller.
                var rowHeight = _rowDefinitions[position.Row].Height;
                for (var i = 1; i <= rowCount; i++) {
                    _rowDefinitions.Insert(position.Row + i, new RTRowDefinition { Height = rowHeight });
                }

                // New cells fill the inserted rows under the split cell with its column span.
                for (var i = 0; i < rowCount; i++) {
                    var row = position.Row + i + 1;
                    var newCell = CreateCell();
                    var cellPosition = new CellPostion(row, position.Column, 1, position.ColumnSpan);
                    addedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    newAddedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    _cells.Add(cellPosition, newCell);
                }

                // Cells left and right that cover the split row are re-keyed with RowSpan grown by
                // rowCount so they stretch over the inserted rows. Example: in a 3x3 grid,
                // splitting (1,1) with rowCount 1 moves row 2 to row 3, adds a cell at (2,1), and
                // gives (1,0) and (1,2) a row span of 2.
                if (position.Column > 0) {
                    foreach (var cell in _cells.Where(c => c.Key.Column < position.Column && c.Key.Row <= position.Row
                        && c.Key.Row + c.Key.RowSpan - 1 >= position.Row).ToList()) {
                            _cells.Remove(cell.Key);
                            removedCells.Add(cell);
                            var newCellPosition = new CellPostion(cell.Key.Row, cell.Key.Column, cell.Key.RowSpan + rowCount, cell.Key.ColumnSpan);
                            var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cell.Value);
                            addedCells.Add(newCellItem);
                            _cells.Add(newCellItem.Key, newCellItem.Value);
                    }
                }
                if (position.Column < _columnDefinitions.Count) {
                    foreach (var cell in _cells.Where(c => c.Key.Column > position.Column && c.Key.Row <= position.Row
                        && c.Key.Row + c.Key.RowSpan - 1 >= position.Row).ToList()) {
                            _cells.Remove(cell.Key);
                            removedCells.Add(cell);
                            var newCellPosition = new CellPostion(cell.Key.Row, cell.Key.Column, cell.Key.RowSpan + rowCount, cell.Key.ColumnSpan);
                            var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cell.Value);
                            addedCells.Add(newCellItem);
                            _cells.Add(newCellItem.Key, newCellItem.Value);
                    }
                }
            } else {
                // The covering cell is reported as removed and replaced by fresh cells, so its
                // content is not carried into the pieces.
                var cell = GetCell(position.Row, position.Column);
                removedCells.Add(new KeyValuePair<CellPostion, ICell>(position, cell));
                _cells.Remove(position);
                // The span is shared out with the first extraRows pieces one row longer. Example:
                // RowSpan 5 and rowCount 1 give a 3-row piece at Row and a 2-row piece at Row + 3.
                var rowSpan = position.RowSpan / (rowCount + 1);
                var extraRows = position.RowSpan % (rowCount + 1);
                for (var i = 0; i < rowCount + 1; i++) {
                    var pieceSpan = rowSpan + (i < extraRows ? 1 : 0);
                    // When rowCount + 1 exceeds the span, later pieces would be empty, so the loop
                    // stops: RowSpan 2 with rowCount 3 yields two 1-row pieces.
                    if (pieceSpan == 0) {
                        break;
                    }
                    var row = position.Row + i * rowSpan + Math.Min(i, extraRows);
                    var newCell = CreateCell();
                    var cellPosition = new CellPostion(row, position.Column, pieceSpan, position.ColumnSpan);
                    addedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    newAddedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    _cells.Add(cellPosition, newCell);
                }
            }
            // Only newly created cells get border fixes; moved and stretched cells keep theirs.
            SetCellBordersAfterSplitCell(newAddedCells);
            RaiseCellsChanged(addedCells, removedCells);
        }

        /// <summary>
        /// Mirrors SplitRow across columns, except that the split column's width is shared among
        /// the new columns and the stretched cells are those above and below covering the split
        /// column.
        /// </summary>
        private void SplitColumn(CellPostion position, int columnCount) {
            var addedCells = new List<KeyValuePair<CellPostion, ICell>>();
            var removedCells = new List<KeyValuePair<CellPostion, ICell>>();
            var newAddedCells = new List<KeyValuePair<CellPostion, ICell>>();
            var colPosition = position.Column;
            if (position.ColumnSpan == 1) {
                // Every cell right of the split column, in any row, moves right columnCount
                // columns.
                removedCells = _cells.Where(c => c.Key.Column > colPosition).ToList();
                foreach (var cellItem in removedCells) {
                    _cells.Remove(cellItem.Key);
                }

                foreach (var cellItem in removedCells) {
                    var newCellPosition = new CellPostion(cellItem.Key.Row, cellItem.Key.Column + columnCount, cellItem.Key.RowSpan, cellItem.Key.ColumnSpan);
                    var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cellItem.Value);
                    addedCells.Add(newCellItem);
                    _cells.Add(newCellItem.Key, newCellItem.Value);
                }
                // Example: width 90 and columnCount 2 give three columns of width 30.
                var columnWidth = _columnDefinitions[position.Column].Width / (columnCount + 1);
                _columnDefinitions[position.Column].Width = columnWidth;
                for (var i = 1; i <= columnCount; i++) {
                    _columnDefinitions.Insert(position.Column + i, new RTColumnDefinition { Width = columnWidth });
                }

                for (var i = 0; i < columnCount; i++) {
                    var column = position.Column + i + 1;
                    var newCell = CreateCell();
                    // New cells keep the split cell's row span and take one column each.
                    var cellPosition = new CellPostion(position.Row, column, position.RowSpan, 1);
                    addedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    newAddedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    _cells.Add(cellPosition, newCell);
                }

                // Cells above and below whose span covers the split column widen by columnCount,
                // so they also cover the inserted columns.
                if (position.Row > 0) {
                    foreach (var cell in _cells.Where(c => c.Key.Row < position.Row && c.Key.Column <= position.Column && c.Key.Column + c.Key.ColumnSpan - 1 >= position.Column).ToList()) {
                        _cells.Remove(cell.Key);
                        removedCells.Add(cell);
                        var newCellPosition = new CellPostion(cell.Key.Row, cell.Key.Column, cell.Key.RowSpan, cell.Key.ColumnSpan + columnCount);
                        var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cell.Value);
                        addedCells.Add(newCellItem);
                        _cells.Add(newCellItem.Key, newCellItem.Value);
                    }
                }

                if (position.Row < _rowDefinitions.Count) {
                    foreach (var cell in _cells.Where(c => c.Key.Row > position.Row && c.Key.Column <= position.Column && c.Key.Column + c.Key.ColumnSpan - 1 >= position.Column).ToList()) {
                        _cells.Remove(cell.Key);
                        removedCells.Add(cell);
                        var newCellPosition = new CellPostion(cell.Key.Row, cell.Key.Column, cell.Key.RowSpan, cell.Key.ColumnSpan + columnCount);
                        var newCellItem = new KeyValuePair<CellPostion, ICell>(newCellPosition, cell.Value);
                        addedCells.Add(newCellItem);
                        _cells.Add(newCellItem.Key, newCellItem.Value);
                    }
                }
            } else {
                var cell = GetCell(position.Row, position.Column);
                removedCells.Add(new KeyValuePair<CellPostion, ICell>(position, cell));
                _cells.Remove(position);
                // Example: ColumnSpan 4 and columnCount 2 give pieces of 2, 1 and 1 columns
                // starting at Column, Column + 2 and Column + 3.
                var columnSpan = position.ColumnSpan / (columnCount + 1);
                var extraColumns = position.ColumnSpan % (columnCount + 1);
                for (var i = 0; i < columnCount + 1; i++) {
                    var pieceSpan = columnSpan + (i < extraColumns ? 1 : 0);
                    // Stops once the span is used up, as in SplitRow.
                    if (pieceSpan == 0) {
                        break;
                    }
                    var column = position.Column + i * columnSpan + Math.Min(i, extraColumns);
                    var newCell = CreateCell();
                    var cellPosition = new CellPostion(position.Row, column, position.RowSpan, pieceSpan);
                    addedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    newAddedCells.Add(new KeyValuePair<CellPostion, ICell>(cellPosition, newCell));
                    _cells.Add(cellPosition, newCell);
                }
            }
            SetCellBordersAfterSplitCell(newAddedCells);
            RaiseCellsChanged(addedCells, removedCells);
        }

        /// <summary>
        /// Overridable factory for every cell the grid creates; each new cell has this grid as
        /// parent and all four borders set to None.
        /// </summary>
        protected virtual RTCell CreateCell() {
            return new RTCell(this) {
                Borders =
                {
                    Bottom = {BorderStyle = RTBorderStyle.None},
                    Top = {BorderStyle = RTBorderStyle.None},
                    Left = {BorderStyle = RTBorderStyle.None},
                    Right = {BorderStyle = RTBorderStyle.None}
                }
            };
        }

        /// <summary>
        /// Both callbacks re-raise a definition-list change as this grid's event, with the grid as
        /// sender and the list's removed and added items.
        /// </summary>
        private void OnRowDefinitionsCollectionChangedCallback(object sender, CollectionChangedArgs<RTRowDefinition> e) {
            var handler = RowDefinitionCollectionChanged;
            if (handler != null) handler(this, new CollectionChangedArgs<RTRowDefinition>(e.RemovedItems, e.AddedItems));
        }

        private void OnColumnDefinitionsCollectionChangedCallback(object sender, CollectionChangedArgs<RTColumnDefinition> e) {
            var handler = ColumnDefinitionCollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangedArgs<RTColumnDefinition>(e.RemovedItems, e.AddedItems));
        }

        /// <summary>
        /// Copies the handler to a local before the null check, so an unsubscribe between the check
        /// and the call cannot cause a null invocation.
        /// </summary>
        private void RaiseCellsChanged(IEnumerable<KeyValuePair<CellPostion, ICell>> addedCells, IEnumerable<KeyValuePair<CellPostion, ICell>> removedCells) {
            var cellsChangedArgs = new CellsChangedArgs(addedCells, removedCells);
            var handler = CellsChanged;
            if (handler != null) handler(this, cellsChangedArgs);
        }

        /// <summary>
        /// For each new cell, looks up neighbors with GetCell one step past each edge, aligned with
        /// its top row or left column only. The top neighbor's Bottom, the new cell's Left and the
        /// right neighbor's Left become None; with a bottom neighbor, the new cell's Bottom becomes
        /// None and the neighbor's Top becomes Solid.
        /// </summary>
        private void SetCellBordersAfterSplitCell(List<KeyValuePair<CellPostion, ICell>> addedCells) {
            foreach (var pair in addedCells) {
                var postion = pair.Key;
                var cell = pair.Value;
                var topCell = GetCell(postion.Row - 1, postion.Column);
                var leftCell = GetCell(postion.Row, postion.Column - 1);
                var rightCell = GetCell(postion.Row, postion.Column + postion.ColumnSpan);
                var bottomCell = GetCell(postion.Row + postion.RowSpan, postion.Column);
                if (topCell != null) {
                    topCell.Borders.Bottom.BorderStyle = RTBorderStyle.None;
                }
                if (leftCell != null) {
                    cell.Borders.Left.BorderStyle = RTBorderStyle.None;
                }
                if (rightCell != null) {
                    rightCell.Borders.Left.BorderStyle = RTBorderStyle.None;
                }
                if (bottomCell != null) {
                    cell.Borders.Bottom.BorderStyle = RTBorderStyle.None;
                    bottomCell.Borders.Top.BorderStyle = RTBorderStyle.Solid;
                }
            }
        }

        /// <summary>
        /// The top-left removed cell gives Top, Left and Background, the top-right one gives Right,
        /// and the bottom-left one gives Bottom. A corner with no removed cell over it leaves that
        /// border as CreateCell set it, None.
        /// </summary>
        private void SetCellBordersAfterCellMerged(KeyValuePair<CellPostion, ICell> newCell, List<KeyValuePair<CellPostion, ICell>> removedCells) {
            var postion = newCell.Key;
            var cell = newCell.Value;

            var top = GetCellFromRemovedCells(postion.Row, postion.Column, removedCells);
            if (top != null) {
                CopyBorderStyle(top.Borders.Top, cell.Borders.Top);
                CopyBorderStyle(top.Borders.Left, cell.Borders.Left);
                cell.Background = top.Background;
            }
            var right = GetCellFromRemovedCells(postion.Row, postion.Column + postion.ColumnSpan - 1, removedCells);
            if (right != null) {
                CopyBorderStyle(right.Borders.Right, cell.Borders.Right);
            }
            var bottom = GetCellFromRemovedCells(postion.Row + postion.RowSpan - 1, postion.Column, removedCells);
            if (bottom != null) {
                CopyBorderStyle(bottom.Borders.Bottom, cell.Borders.Bottom);
            }
        }

        /// <summary>
        /// Copies color, style and thickness one by one, so the target keeps its own border object.
        /// </summary>
        private void CopyBorderStyle(RTBorder sourceBorder, RTBorder targetBorder) {
            targetBorder.Color = sourceBorder.Color;
            targetBorder.BorderStyle = sourceBorder.BorderStyle;
            targetBorder.Thickness = sourceBorder.Thickness;
        }

        /// <summary>
        /// Same span test as GetCell, applied to the given list; returns null when no entry covers
        /// the coordinate.
        /// </summary>
        private ICell GetCellFromRemovedCells(int rowIndex, int columnIndex, IEnumerable<KeyValuePair<CellPostion, ICell>> removedCells) {
            return removedCells.FirstOrDefault(c => c.Key.Row <= rowIndex && c.Key.RowSpan + c.Key.Row - 1 >= rowIndex && c.Key.Column <= columnIndex && c.Key.Column + c.Key.ColumnSpan - 1 >= columnIndex).Value;
        }

        /// <summary>
        /// Builds a detached copy with no parent; cells are cloned and re-parented to it, and keys
        /// are cloned too, so in-place key edits such as DeleteRow's in one grid do not reach the
        /// other.
        /// </summary>
        public override IElement Clone() {
            var cloneInstance = new RTGrid(null);
            InitializeCloneElement(cloneInstance);
            var cells = new Dictionary<CellPostion, ICell>();
            foreach (var cellItem in Cells) {
                // Cells whose clone is not an RTCell are left out of the copy.
                var newCell = cellItem.Value.Clone() as RTCell;
                if (newCell != null) {
                    newCell.Parent = cloneInstance;
                    cells.Add(cellItem.Key.Clone(), newCell);
                }
            }
            cloneInstance.Cells = cells;
            // Definitions are rebuilt copying only Height and Width.
            cloneInstance.SetRowDefinitions(RowDefinitions.Select(x => new RTRowDefinition {Height = x.Height}).ToList());
            cloneInstance.SetColumnDefinitions(ColumnDefinitions.Select(x => new RTColumnDefinition { Width = x.Width }).ToList());
            return cloneInstance;
        }
    }
}
