// Stands in for AppKit.NSTableColumn (Xamarin.Mac): a table column, known by its identifier.
using Foundation;

namespace AppKit
{
    public class NSTableColumn : NSObject
    {
        public NSTableColumn(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }

        public string Title { get; set; }

        public double MinWidth { get; set; }
    }
}
