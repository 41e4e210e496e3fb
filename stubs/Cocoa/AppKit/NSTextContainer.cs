// Stands in for AppKit.NSTextContainer (Xamarin.Mac): where a text view lays out its text.
using Foundation;

namespace AppKit
{
    public class NSTextContainer : NSObject
    {
        public bool WidthTracksTextView { get; set; }
    }
}
