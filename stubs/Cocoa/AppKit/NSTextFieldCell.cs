// Stands in for AppKit.NSTextFieldCell (Xamarin.Mac): the cell that draws a text field; headless nothing
// is drawn.
using Foundation;

namespace AppKit
{
    public class NSTextFieldCell : NSObject
    {
    }
}
