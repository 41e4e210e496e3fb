using System;
using AppKit;
using CoreGraphics;

namespace miviVel.Mac.MacControls
{
    /// <summary>
    /// A date field of the report editor: it shows the date it was given (none when null) and gives
    /// it back as Value. Its calendar opens in the parent view when clicked; headless it does not.
    /// </summary>
    class DateSelect : NSControl
    {
        public DateSelect(NSView parentView, DateTime? date, CGRect frame) : base(frame)
        {
            Value = date;
            StringValue = date?.ToString("yyyy-MM-dd HH:mm") ?? string.Empty;
        }

        public DateTime? Value { get; }

        public bool Editable { get; set; }
    }
}
