// Stands in for AppKit.NSTableViewDataSource (Xamarin.Mac): tells a table how many rows it has.
using Foundation;

namespace AppKit
{
    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView)
        {
            return 0;
        }
    }
}
