// Stands in for AppKit.NSSlider (Xamarin.Mac): a slider; its value is the control's number.
namespace AppKit
{
    public class NSSlider : NSControl
    {
    }
}
