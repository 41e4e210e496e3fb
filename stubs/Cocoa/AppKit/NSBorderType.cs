// Stands in for AppKit.NSBorderType (Xamarin.Mac): the border of a scroll view.
namespace AppKit
{
    public enum NSBorderType : ulong
    {
        BezelBorder = 2,
    }
}
