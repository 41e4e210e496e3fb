// Stands in for AppKit.NSSearchField (Xamarin.Mac): a text field for a search.
namespace AppKit
{
    public class NSSearchField : NSTextField
    {
    }
}
