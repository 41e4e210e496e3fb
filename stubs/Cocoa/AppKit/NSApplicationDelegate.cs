// Stands in for AppKit.NSApplicationDelegate (Xamarin.Mac): what the application tells its delegate.
using Foundation;

namespace AppKit
{
    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }

        public virtual bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows)
        {
            return true;
        }

        public virtual void WillTerminate(NSNotification notification)
        {
        }
    }
}
