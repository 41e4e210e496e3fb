// Stands in for AppKit.NSButton (Xamarin.Mac): a push button or check box with its title and state.
namespace AppKit
{
    public class NSButton : NSControl
    {
        public string Title { get; set; } = string.Empty;

        public NSCellStateValue State { get; set; }

        public bool Bordered { get; set; }
    }
}
