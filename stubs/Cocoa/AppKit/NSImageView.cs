// Stands in for AppKit.NSImageView (Xamarin.Mac): a view that holds an image.
using CoreGraphics;

namespace AppKit
{
    public class NSImageView : NSControl
    {
        public NSImageView()
        {
        }

        public NSImageView(CGRect frameRect) : base(frameRect)
        {
        }

        public NSImage Image { get; set; }

        public NSImageScale ImageScaling { get; set; }

        public NSImageAlignment ImageAlignment { get; set; }
    }
}
