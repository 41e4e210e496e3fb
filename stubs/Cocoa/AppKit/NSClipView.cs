// Stands in for AppKit.NSClipView (Xamarin.Mac): the view a scroll view scrolls; moving its bounds posts
// NSView.BoundsChangedNotification.
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSClipView : NSView
    {
        public bool DrawsBackground { get; set; }

        public void ScrollToPoint(CGPoint newOrigin)
        {
            if (SetBoundsOrigin(newOrigin))
            {
                NSNotificationCenter.DefaultCenter.Post(BoundsChangedNotification, this);
            }
        }
    }
}
