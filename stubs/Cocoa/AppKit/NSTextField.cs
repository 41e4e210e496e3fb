// Stands in for AppKit.NSTextField (Xamarin.Mac): a text field or label; EditingEnded is raised when the
// person ends editing it (the terminal driver's "set" line).
using System;
using CoreGraphics;

namespace AppKit
{
    public class NSTextField : NSControl
    {
        public NSTextField()
        {
        }

        public NSTextField(CGRect frameRect) : base(frameRect)
        {
        }

        public event EventHandler EditingEnded;

        public string PlaceholderString { get; set; }

        public NSColor TextColor { get; set; }

        public NSColor BackgroundColor { get; set; }

        public bool Bordered { get; set; }

        public bool Bezeled { get; set; }

        public bool DrawsBackground { get; set; }

        public bool Selectable { get; set; } = true;

        public bool Editable { get; set; } = true;

        public NSTextFieldCell Cell { get; set; } = new NSTextFieldCell();

        internal void EndEditing()
        {
            EditingEnded?.Invoke(this, EventArgs.Empty);
        }
    }
}
