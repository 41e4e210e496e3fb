// Stands in for AppKit.NSScroller (Xamarin.Mac): a scroll bar; its value (0 to 1) is the control's number.
namespace AppKit
{
    public class NSScroller : NSControl
    {
    }
}
