// Stands in for AppKit.NSTextView (Xamarin.Mac): a multi-line text view.
using CoreGraphics;

namespace AppKit
{
    public class NSTextView : NSView
    {
        public NSTextView(CGRect frameRect) : base(frameRect)
        {
        }

        /// <summary>
        /// Only stored here; AppKit also puts the text in the view's text storage and lays it out.
        /// </summary>
        public string Value { get; set; } = string.Empty;

        public bool Editable { get; set; } = true;

        public NSTextContainer TextContainer { get; } = new NSTextContainer();

        public bool VerticallyResizable { get; set; }

        public bool HorizontallyResizable { get; set; }

        public CGSize MinSize { get; set; }

        public CGSize MaxSize { get; set; }
    }
}
