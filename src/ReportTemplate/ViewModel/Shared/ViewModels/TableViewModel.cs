/*
 * Table-level view model that summarizes and edits the backgrounds and borders of its grid cells.
 * On construction, on selection change and on each cell change, it reads the cells to derive one
 * Background and six border view models: left, top, right, bottom, inner vertical and inner
 * horizontal. Each border is cloned from the first cell on that edge. The border setters subscribe
 * to each derived border's PropertyChanged, so editing a table border copies brush, style and
 * thickness back to every cell on that edge. Setting Background writes through to every cell, and
 * AutoHide reads and writes the underlying table element.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class TableViewModel : GridViewModel
    {
        /// <summary>
        /// Kept in this field and pushed to cells. It starts as white and is overwritten from the
        /// cells only when every cell shares one background.
        /// </summary>
        private RTColor _background;
        /// <summary>
        /// These six are derived summaries that InitializeBorders replaces with fresh clones. They
        /// are not edited in place to match the cells.
        /// </summary>
        private BorderViewModel _leftBorder;
        private BorderViewModel _topBorder;
        private BorderViewModel _rightBorder;
        private BorderViewModel _bottomBorder;
        private BorderViewModel _verticalBorder;
        private BorderViewModel _horizontalBorder;

        public RTColor Background
        {
            get
            {
                return _background;
            }

            set
            {
                // An equal value returns early, so no cell is touched and IsChanged stays as it
                // is.
                if (!_background.Equals(value))
                {
                    IsChanged = true;

                    _background = value;
                    // Every cell is written so the table-wide colour holds for all cells. Each
                    // cell's own setter decides what else changes.
                    foreach (CellViewModel cellViewModel in Cells.Values)
                    {
                        cellViewModel.Background = value;
                    }

                    OnPropertyChanged(() => Background);
                }
            }
        }

        public BorderViewModel TopBorder
        {
            get
            {
                return _topBorder;
            }

            // Only InitializeBorders assigns this. The handler moves from the old border object to
            // the new one, so edits to a replaced border no longer reach the cells.
            private set
            {
                if (_topBorder != value)
                {
                    if (_topBorder != null)
                    {
                        _topBorder.PropertyChanged -= OnTopBorderPropertyChanged;
                    }

                    _topBorder = value;

                    if (_topBorder != null)
                    {
                        _topBorder.PropertyChanged += OnTopBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => TopBorder);
                }
            }
        }

        public BorderViewModel LeftBorder
        {
            get
            {
                return _leftBorder;
            }

            // Uses the same swap-and-resubscribe pattern as TopBorder, so edits reach the
            // left-edge cells through OnLeftBorderPropertyChanged.
            private set
            {
                if (_leftBorder != value)
                {
                    if (_leftBorder != null)
                    {
                        _leftBorder.PropertyChanged -= OnLeftBorderPropertyChanged;
                    }

                    _leftBorder = value;

                    if (_leftBorder != null)
                    {
                        _leftBorder.PropertyChanged += OnLeftBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => LeftBorder);
                }
            }
        }

        public BorderViewModel RightBorder
        {
            get
            {
                return _rightBorder;
            }

            private set
            {
                if (_rightBorder != value)
                {
                    if (_rightBorder != null)
                    {
                        _rightBorder.PropertyChanged -= OnRightBorderPropertyChanged;
                    }

                    _rightBorder = value;

                    if (_rightBorder != null)
                    {
                        _rightBorder.PropertyChanged += OnRightBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => RightBorder);
                }
            }
        }

        public BorderViewModel BottomBorder
        {
            get
            {
                return _bottomBorder;
            }

            private set
            {
                if (_bottomBorder != value)
                {
                    if (_bottomBorder != null)
                    {
                        _bottomBorder.PropertyChanged -= OnBottomBorderPropertyChanged;
                    }

                    _bottomBorder = value;

                    if (_bottomBorder != null)
                    {
                        _bottomBorder.PropertyChanged += OnBottomBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => BottomBorder);
                }
            }
        }

        public BorderViewModel VerticalBorder
        {
            get
            {
                return _verticalBorder;
            }

            // Becomes null when no cell ends before the last column, for example in a one-column
            // table. The null check then leaves no handler attached.
            private set
            {
                if (_verticalBorder != value)
                {
                    if (_verticalBorder != null)
                    {
                        _verticalBorder.PropertyChanged -= OnVerticalBorderPropertyChanged;
                    }

                    _verticalBorder = value;

                    if (_verticalBorder != null)
                    {
                        _verticalBorder.PropertyChanged += OnVerticalBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => VerticalBorder);
                }
            }
        }

        public BorderViewModel HorizontalBorder
        {
            get
            {
                return _horizontalBorder;
            }

            // Becomes null when no cell lies below row 0, for example in a one-row table.
            private set
            {
                if (_horizontalBorder != value)
                {
                    if (_horizontalBorder != null)
                    {
                        _horizontalBorder.PropertyChanged -= OnHorizontalBorderPropertyChanged;
                    }

                    _horizontalBorder = value;

                    if (_horizontalBorder != null)
                    {
                        _horizontalBorder.PropertyChanged += OnHorizontalBorderPropertyChanged;
                    }

                    OnPropertyChanged(() => HorizontalBorder);
                }
            }
        }

        public bool AutoHide
        {
            get
            {
                // Element is cast to RTTable. An IRTTable of any other concrete type makes both
                // accessors throw InvalidCastException.
                return ((RTTable)Element).AutoHide;
            }

            set
            {
                if (((RTTable)Element).AutoHide != value)
                {
                    IsChanged = true;
                    ((RTTable)Element).AutoHide = value;
                    OnPropertyChanged(() => AutoHide);
                }
            }
        }

        public TableViewModel(IRTTable element, ReportInfo reportInfo = null)
            : base(element, reportInfo)
        {
            // This default stays in place when the cells disagree on background. It is set first
            // so that InitializeBackground can overwrite it.
            _background = RTColor.White;

            InitializeBackground();
            InitializeBorders();
        }

        /// <summary>
        /// Applies one brush, style and thickness to all six table borders, skipping null ones. The
        /// values go through the BorderViewModel setters, so any PropertyChanged they raise reaches
        /// the handlers below, which copy the values onto the cells.
        /// </summary>
        public void UpdateBorders(RTColor borderBrush, RTBorderStyle borderStyle, float thickness)
        {
            UpdateBoder(LeftBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(TopBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(RightBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(BottomBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(VerticalBorder, borderBrush, borderStyle, thickness);
			UpdateBoder(HorizontalBorder, borderBrush, borderStyle, thickness);
		}

        private void UpdateBoder(BorderViewModel border, RTColor borderBrush, RTBorderStyle borderStyle, float thickness)
        {
            // The inner borders are null for one-column or one-row tables. Any border is also null
            // if no cell has been found on its edge yet.
            if (border == null)
            {
                return;
            }

            border.BorderStyle = borderStyle;
            border.BorderBrush = borderBrush;
            border.Thickness = thickness;
        }

        /// <summary>
        /// A selection change re-derives the summaries from the cells, so the shown table values
        /// match the current cell state.
        /// </summary>
        protected override void OnIsSelectedChanged()
        {
            InitializeBackground();
            InitializeBorders();
        }

        protected override void OnCellChanged(object sender, CellsChangedArgs e)
        {
            // Base handling runs first, so the recompute below reads whatever state it leaves in
            // Cells.
            base.OnCellChanged(sender, e);

            InitializeBackground();
            InitializeBorders();
        }

        /// <summary>
        /// Inner vertical lines are stored on each cell's right edge. Every cell that does not
        /// reach the last column gets the table's vertical border copied to its RightBorder.
        /// </summary>
        private void OnVerticalBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetVerticalCells())
            {
                CopyBorderStyle(VerticalBorder, cell.RightBorder);
            }
        }

        /// <summary>
        /// Inner horizontal lines are stored on each cell's top edge, so every cell below row 0
        /// receives the horizontal border.
        /// </summary>
        private void OnHorizontalBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetHorizontalCells())
            {
                CopyBorderStyle(HorizontalBorder, cell.TopBorder);
            }
        }

        private void OnBottomBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetBottomCells())
            {
                CopyBorderStyle(BottomBorder, cell.BottomBorder);
            }
        }

        private void OnRightBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetRightCells())
            {
                CopyBorderStyle(RightBorder, cell.RightBorder);
            }
        }

        private void OnLeftBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetLeftCells())
            {
                CopyBorderStyle(LeftBorder, cell.LeftBorder);
            }
        }

        /// <summary>
        /// Any property change on the border, not only brush, style or thickness, marks the table
        /// changed and recopies all three values to the edge cells.
        /// </summary>
        private void OnTopBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChanged = true;

            foreach (var cell in GetTopCells())
            {
                CopyBorderStyle(TopBorder, cell.TopBorder);
            }
        }

        /// <summary>
        /// Rebuilds each table border from the cells on its edge. The first cell's border is
        /// cloned, and if any other edge cell's border is not Equal to it, the clone's style is set
        /// to None. For example, a top row with solid, solid and dashed borders gives a TopBorder
        /// with the first cell's brush and thickness but style None. An outer edge with no cells
        /// keeps its previous border.
        /// </summary>
        private void InitializeBorders()
        {
            var topCells = GetTopCells();
            var leftCells = GetLeftCells();
            var rightCells = GetRightCells();
            var bottomCells = GetBottomCells();
            var verticalCells = GetVerticalCells();
            var horizontalCells = GetHorizontalCells();

            var firstLeftCell = leftCells.FirstOrDefault();
            if (firstLeftCell != null)
            {
                var firstLeftCellBorder = firstLeftCell.LeftBorder;
                var leftBorder = firstLeftCellBorder.Clone();
                // True when at least one left-edge border differs from the first; the clone's
                // style then becomes None.
                var allLeftCellBordersAreEqual = leftCells.Any(c => !firstLeftCellBorder.Equals(c.LeftBorder));
                if (allLeftCellBordersAreEqual)
                {
                    leftBorder.BorderStyle = RTBorderStyle.None;
                }

                // Style None is set on the clone before the setter attaches the handler, so the
                // mixed-edge marker is never copied back to any cell.
                LeftBorder = leftBorder;
            }

            var firstTopCell = topCells.FirstOrDefault();
            if (firstTopCell != null)
            {
                var firstTopCellBorder = firstTopCell.TopBorder;
                var topBorder = firstTopCellBorder.Clone();
                var allTopCellBordersAreEqual = topCells.Any(c => !firstTopCellBorder.Equals(c.TopBorder));
                if (allTopCellBordersAreEqual)
                {
                    topBorder.BorderStyle = RTBorderStyle.None;
                }

                TopBorder = topBorder;
            }

            var firstRightCell = rightCells.FirstOrDefault();
            if (firstRightCell != null)
            {
                var firstRightBorder = firstRightCell.RightBorder;
                var rightBorder = firstRightBorder.Clone();
                var allrightCellBordersAreEqual = rightCells.Any(c => !firstRightBorder.Equals(c.RightBorder));
                if (allrightCellBordersAreEqual)
                {
                    rightBorder.BorderStyle = RTBorderStyle.None;
                }

                RightBorder = rightBorder;
            }

            var firstBottomCell = bottomCells.FirstOrDefault();
            if (firstBottomCell != null)
            {
                var firstBottomCellBorder = firstBottomCell.BottomBorder;
                var bottomBorder = firstBottomCellBorder.Clone();
                var allBottomCellBordersAreEqual = bottomCells.Any(c => !firstBottomCellBorder.Equals(c.BottomBorder));
                if (allBottomCellBordersAreEqual)
                {
                    bottomBorder.BorderStyle = RTBorderStyle.None;
                }

                BottomBorder = bottomBorder;
            }


            // With no cell below row 0 there is no inner horizontal line, so the border is
            // cleared.
            if (horizontalCells.Any())
            {
                var firstHorizontalCell = horizontalCells.FirstOrDefault();
                if (firstHorizontalCell != null)
                {
                    var firstHorizontalCellBorder = firstHorizontalCell.TopBorder;
                    var horizontalBorder = firstHorizontalCellBorder.Clone();
                    // The inner horizontal line is compared on the TopBorder of each cell below
                    // row 0.
                    var allHorizontalCellBordersAreEqual = horizontalCells.Any(c => !firstHorizontalCellBorder.Equals(c.TopBorder));
                    if (allHorizontalCellBordersAreEqual)
                    {
                        horizontalBorder.BorderStyle = RTBorderStyle.None;
                    }

                    HorizontalBorder = horizontalBorder;
                }
            }
            else
            {
                HorizontalBorder = null;
            }

            if (verticalCells.Any())
            {
                var firstVerticalCell = verticalCells.FirstOrDefault();
                if (firstVerticalCell != null)
                {
                    // The inner vertical line is compared on the RightBorder of each cell that
                    // does not reach the last column.
                    var firstVerticalCellBorder = firstVerticalCell.RightBorder;
                    var verticalBorder = firstVerticalCellBorder.Clone();
                    var allVerticalCellBordersAreEqual = verticalCells.Any(c => !firstVerticalCellBorder.Equals(c.RightBorder));
                    if (allVerticalCellBordersAreEqual)
                    {
                        verticalBorder.BorderStyle = RTBorderStyle.None;
                    }

                    VerticalBorder = verticalBorder;
                }
            }
            else
            {
                VerticalBorder = null;
            }

            // Notifications are raised again for all six borders. This covers setters that skipped
            // their own notification, such as when an edge had no cells and kept its old border
            // object.
            OnPropertyChanged(() => LeftBorder);
            OnPropertyChanged(() => TopBorder);
            OnPropertyChanged(() => RightBorder);
            OnPropertyChanged(() => BottomBorder);
            OnPropertyChanged(() => HorizontalBorder);
            OnPropertyChanged(() => VerticalBorder);
        }

        /// <summary>
        /// Adopts the shared cell background only when every cell has the same one. With mixed
        /// backgrounds or no cells, _background keeps its last value. The field is written
        /// directly, so cells are not rewritten and IsChanged is not set.
        /// </summary>
        private void InitializeBackground()
        {
            if (Cells.Any())
            {
                var firstCellBackground = Cells.FirstOrDefault().Value.Background;
                var allCellsHasSameBackground = Cells.Values.All(c => c.Background.Equals(firstCellBackground));

                if (allCellsHasSameBackground)
                {
                    _background = firstCellBackground;
                    OnPropertyChanged(() => Background);
                }
            }
        }

        /// <summary>
        /// Spans extend right and down from the key's Row and Column. Only cells anchored at column
        /// 0 touch the left edge, and likewise for row 0 and the top edge.
        /// </summary>
        private List<CellViewModel> GetLeftCells()
        {
            return Cells.Where(c => c.Key.Column == 0).Select(c => c.Value).ToList();
        }

        private List<CellViewModel> GetTopCells()
        {
            return Cells.Where(c => c.Key.Row == 0).Select(c => c.Value).ToList();
        }

        private List<CellViewModel> GetRightCells()
        {
            // A cell reaches the right edge when its last column, Column + ColumnSpan - 1, equals
            // the last column index. Example: in 3 columns, a cell at Column 1 with ColumnSpan 2
            // ends at 2, so it counts.
            return Cells.Where(c => (c.Key.Column + c.Key.ColumnSpan - 1) == ColumnDefinitions.Count - 1)
                        .Select(c => c.Value)
                        .ToList();
        }

        private List<CellViewModel> GetBottomCells()
        {
            // Same test on rows. Example: with 4 rows, a cell at Row 2 with RowSpan 2 ends at 3
            // and is a bottom cell.
            return Cells.Where(c => (c.Key.Row + c.Key.RowSpan - 1) == RowDefinitions.Count - 1)
                        .Select(c => c.Value)
                        .ToList();
        }

        private List<CellViewModel> GetHorizontalCells()
        {
            // These are the cells below the first row; their top edges form the inner horizontal
            // lines.
            return Cells.Where(c => c.Key.Row > 0).Select(c => c.Value).ToList();
        }

        private List<CellViewModel> GetVerticalCells()
        {
            // These are the cells whose last column is before the last column index. Example: in a
            // 3-column table, a cell at Column 0 with ColumnSpan 1 ends at 0, which is less than
            // 2, so it is included.
            return Cells.Where(c => (c.Key.Column + c.Key.ColumnSpan - 1) < ColumnDefinitions.Count - 1)
                        .Select(c => c.Value)
                        .ToList();
        }

        /// <summary>
        /// Values are copied rather than the reference, so each cell keeps its own BorderViewModel.
        /// targetBorder must not be null.
        /// </summary>
        private void CopyBorderStyle(BorderViewModel sourceBorder, BorderViewModel targetBorder)
        {
            targetBorder.BorderBrush = sourceBorder.BorderBrush;
            targetBorder.BorderStyle = sourceBorder.BorderStyle;
            targetBorder.Thickness = sourceBorder.Thickness;
        }
    }
}
