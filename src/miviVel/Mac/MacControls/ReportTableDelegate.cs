using System;
using AppKit;

namespace miviVel.Mac.MacControls
{
    /// <summary>
    /// Cells of the report list: the kind of report, its author and when it was last changed. Every
    /// cell of a row is identified by the report's Id, which the owner reads back on selection.
    /// </summary>
    class ReportTableDelegate : NSTableViewDelegate
    {
        private readonly Action _selectRow;
        private readonly ReportTableDataSource _dataSource;

        public ReportTableDelegate(Action selectRow, ReportTableDataSource datasource)
        {
            _selectRow = selectRow;
            _dataSource = datasource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var item = _dataSource.TableItems[(int)row];
            var view = new NSTextField
            {
                Identifier = item.ReportInfo.Id,
                BackgroundColor = NSColor.Clear,
                Bordered = false,
                Selectable = false,
                Editable = false,
                Cell = new VerticallyCenteredTextFieldCell(),
                Alignment = NSTextAlignment.Center
            };
            switch (tableColumn.Identifier)
            {
                case "ReportName":
                    view.StringValue = item.ReportName;
                    break;
                case "Name":
                    view.StringValue = item.Name;
                    break;
                case "UpdateTime":
                    view.StringValue = item.UpdateTime.ToString("yyyy-MM-dd HH:mm");
                    break;
            }
            return view;
        }

        public override void SelectionDidChange(Foundation.NSNotification notification)
        {
            _selectRow?.Invoke();
        }
    }
}
