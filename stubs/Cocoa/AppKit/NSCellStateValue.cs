// Stands in for AppKit.NSCellStateValue (Xamarin.Mac): a button's state.
namespace AppKit
{
    public enum NSCellStateValue : long
    {
        Off = 0,
        On = 1,
    }
}
