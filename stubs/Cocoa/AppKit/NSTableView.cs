// Stands in for AppKit.NSTableView (Xamarin.Mac): a view-based table. Its rows come from the data
// source; the view of a cell is asked of the delegate once and kept until the data source or delegate
// is replaced (headless every row is on screen). A change of selection is told to the delegate.
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSTableView : NSControl
    {
        private readonly List<NSTableColumn> _columns = new List<NSTableColumn>();
        private readonly Dictionary<(nint, nint), NSView> _views = new Dictionary<(nint, nint), NSView>();
        private NSTableViewDataSource _dataSource;
        private NSTableViewDelegate _delegate;
        private NSIndexSet _selectedRows = NSIndexSet.FromArray(new nuint[0]);

        public NSTableView()
        {
        }

        public NSTableView(CGRect frameRect) : base(frameRect)
        {
        }

        public NSTableViewDataSource DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                Reload();
            }
        }

        public NSTableViewDelegate Delegate
        {
            get => _delegate;
            set
            {
                _delegate = value;
                Reload();
            }
        }

        /// <summary>
        /// The height AppKit gives a row unless told otherwise.
        /// </summary>
        public double RowHeight { get; set; } = 17;

        public NSColor BackgroundColor { get; set; }

        public NSView HeaderView { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public nint RowCount => _dataSource?.GetRowCount(this) ?? 0;

        public NSIndexSet SelectedRows => _selectedRows;

        /// <summary>
        /// The last selected row, or -1.
        /// </summary>
        public nint SelectedRow => _selectedRows.Count == 0 ? -1 : (nint)_selectedRows.Last();

        public NSTableColumn[] TableColumns()
        {
            return _columns.ToArray();
        }

        public void AddColumn(NSTableColumn tableColumn)
        {
            _columns.Add(tableColumn);
        }

        /// <summary>
        /// Without a column or row there, null; makeIfNecessary does not matter, as every row is shown.
        /// </summary>
        public NSView GetView(nint column, nint row, bool makeIfNecessary)
        {
            if (column < 0 || column >= _columns.Count || row < 0 || row >= RowCount || _delegate == null)
            {
                return null;
            }
            if (!_views.TryGetValue((column, row), out var view))
            {
                view = _delegate.GetViewForItem(this, _columns[(int)column], row);
                _views[(column, row)] = view;
            }
            return view;
        }

        /// <summary>
        /// No view is waiting to be reused here, so there is none to give back.
        /// </summary>
        public NSView MakeView(string identifier, NSObject owner)
        {
            return null;
        }

        public void SelectRows(NSIndexSet indexes, bool byExtendingSelection)
        {
            var rows = byExtendingSelection ? _selectedRows.Concat(indexes).ToArray() : indexes.ToArray();
            var changed = !rows.Distinct().OrderBy(r => r).SequenceEqual(_selectedRows);
            _selectedRows = NSIndexSet.FromArray(rows);
            if (changed)
            {
                _delegate?.SelectionDidChange(new NSNotification(this));
            }
        }

        /// <summary>
        /// Drops the kept cell views and the selected rows that are gone.
        /// </summary>
        private void Reload()
        {
            _views.Clear();
            var rowCount = RowCount;
            _selectedRows = NSIndexSet.FromArray(_selectedRows.Where(r => (nint)r < rowCount).ToArray());
        }
    }
}
