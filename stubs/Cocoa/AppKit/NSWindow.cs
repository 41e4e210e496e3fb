// Stands in for AppKit.NSWindow (Xamarin.Mac): a headless window around a controller's view. Showing it
// calls the controller's ViewWillAppear and ViewDidAppear; hiding or closing it, ViewDidDisappear.
using Foundation;

namespace AppKit
{
    public class NSWindow : NSObject
    {
        private bool _isVisible;

        private NSWindow()
        {
        }

        public string Title { get; set; } = string.Empty;

        public NSColor BackgroundColor { get; set; }

        public NSViewController ContentViewController { get; private set; }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (value)
                {
                    Show();
                }
                else
                {
                    OrderOut();
                }
            }
        }

        public static NSWindow GetWindowWithContentViewController(NSViewController contentViewController)
        {
            var window = new NSWindow { ContentViewController = contentViewController };
            contentViewController.View.Window = window;
            return window;
        }

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            Show();
        }

        public bool MakeFirstResponder(NSObject aResponder)
        {
            // Always true here, and nothing changes. AppKit's makeFirstResponder makes the object
            // first responder and returns false when the change is refused.
            return true;
        }

        public void Close()
        {
            OrderOut();
            NSApplication.SharedApplication?.Windows.Remove(this);
        }

        private void Show()
        {
            var windows = NSApplication.SharedApplication?.Windows;
            if (windows != null && !windows.Contains(this))
            {
                windows.Add(this);
            }
            if (_isVisible)
            {
                return;
            }
            _isVisible = true;
            ContentViewController.ViewWillAppear();
            ContentViewController.ViewDidAppear();
        }

        private void OrderOut()
        {
            if (!_isVisible)
            {
                return;
            }
            _isVisible = false;
            // AppKit calls ViewWillDisappear before this; the stub skips it.
            ContentViewController.ViewDidDisappear();
        }
    }
}
