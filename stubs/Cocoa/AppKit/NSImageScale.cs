// Stands in for AppKit.NSImageScale (Xamarin.Mac): how an image view scales its image.
namespace AppKit
{
    public enum NSImageScale : ulong
    {
        ProportionallyUpOrDown = 3,
    }
}
