// Stands in for AppKit.NSTableCellView (Xamarin.Mac): the view of a table cell, with its text field.
using CoreGraphics;

namespace AppKit
{
    public class NSTableCellView : NSView
    {
        public NSTableCellView(CGRect frameRect) : base(frameRect)
        {
        }

        public NSTextField TextField { get; set; }

        public NSBackgroundStyle BackgroundStyle { get; set; }
    }
}
