using System;
using Alsaren.IUS.Common.Utilities;
using AppKit;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Newtonsoft.Json;

namespace miviVel.Mac.MacControls
{
    class MultiSelectedDelegate:NSTableViewDelegate
    {
        private MultiSelectedDataSource _dataSource;
        public MultiSelectedDelegate(MultiSelectedDataSource datasource)
        {
            _dataSource = datasource;
        }
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // This pattern allows you reuse existing views when they are no-longer in use.
            // If the returned view is null, you instance up a new view
            // If a non-null view is returned, you modify it enough to reflect the new data
            var view = (NSTextField)tableView.MakeView(_dataSource._items[(int)row], this);
            if (view == null)
            {
                view = new NSTextField();
                view.Identifier = _dataSource._items[(int)row];
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
                view.Editable = false;
            }

            view.StringValue = _dataSource._items[(int)row];

            return view;
        }
    }
}
