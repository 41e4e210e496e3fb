// Stands in for AppKit.NSSecureTextField (Xamarin.Mac): a text field whose text is not shown.
namespace AppKit
{
    public class NSSecureTextField : NSTextField
    {
    }
}
