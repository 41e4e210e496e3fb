// Stands in for AppKit.NSBackgroundStyle (Xamarin.Mac): the background a cell view draws on.
namespace AppKit
{
    public enum NSBackgroundStyle : long
    {
        Dark = 1,
    }
}
