// Stands in for AppKit.NSTabViewItem (Xamarin.Mac): one tab, with its view.
using Foundation;

namespace AppKit
{
    public class NSTabViewItem : NSObject
    {
        public NSObject Identifier { get; set; }

        public string Label { get; set; }

        public NSView View { get; set; }
    }
}
