/*
 * Exposes a list of strings to a table. The row count is the list length, and
 * MultiSelectedDelegate reads _items by row index.
 */
using AppKit;
using System.Collections.Generic;

namespace miviVel.Mac.MacControls
{
    class MultiSelectedDataSource : NSTableViewDataSource
    {
        public List<string> _items;
        public MultiSelectedDataSource(List<string> items)
        {
            // The caller's list is kept by reference, not copied, so changes to it show once the
            // table reloads.
            _items = items;
        }
        public override nint GetRowCount(NSTableView tableView)
        {
            return _items.Count;
        }
    }
}
