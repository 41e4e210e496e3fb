// Stands in for AppKit.NSTableViewDelegate (Xamarin.Mac): makes a table's cell views and hears of
// selection changes.
using Foundation;

namespace AppKit
{
    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return null;
        }

        public virtual void SelectionDidChange(NSNotification notification)
        {
        }
    }
}
