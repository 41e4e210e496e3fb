// Stands in for AppKit.NSWindowController (Xamarin.Mac): owns a window and shows it.
using Foundation;

namespace AppKit
{
    public class NSWindowController : NSObject
    {
        public NSWindowController(NSWindow window)
        {
            Window = window;
        }

        public NSWindow Window { get; }

        public NSViewController ContentViewController => Window.ContentViewController;

        public void ShowWindow(NSObject sender)
        {
            Window.MakeKeyAndOrderFront(sender);
        }
    }
}
