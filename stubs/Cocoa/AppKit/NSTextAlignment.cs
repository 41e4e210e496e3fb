// Stands in for AppKit.NSTextAlignment (Xamarin.Mac): how a control aligns its text.
namespace AppKit
{
    public enum NSTextAlignment : ulong
    {
        Center = 2,
    }
}
