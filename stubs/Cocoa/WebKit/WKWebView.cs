// Stands in for WebKit.WKWebView (Xamarin.Mac): a web view; the Mac files only hold it as an outlet.
using AppKit;

namespace WebKit
{
    public class WKWebView : NSView
    {
    }
}
