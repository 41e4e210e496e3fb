// Stands in for AppKit.NSFont (Xamarin.Mac): a font; the Mac files only name the type.
using Foundation;

namespace AppKit
{
    public class NSFont : NSObject
    {
    }
}
