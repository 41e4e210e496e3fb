// Stands in for AppKit.NSWorkspace (Xamarin.Mac): opening a URL with the system's handler. Headless there
// is no browser: the URL is written to the terminal for the person to open.
using System;
using Foundation;

namespace AppKit
{
    public class NSWorkspace : NSObject
    {
        public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

        public bool OpenUrl(NSUrl url)
        {
            Console.WriteLine($"open {url}");
            return true;
        }
    }
}
