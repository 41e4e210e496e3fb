// Stands in for AppKit.NSImageAlignment (Xamarin.Mac): where an image view places its image.
namespace AppKit
{
    public enum NSImageAlignment : ulong
    {
        Center = 0,
    }
}
