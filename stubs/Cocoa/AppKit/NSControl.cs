// Stands in for AppKit.NSControl (Xamarin.Mac): a control keeps one value, read and written as text or
// as a number.
using System.Globalization;
using CoreGraphics;

namespace AppKit
{
    public class NSControl : NSView
    {
        public NSControl()
        {
        }

        public NSControl(CGRect frameRect) : base(frameRect)
        {
        }

        public string StringValue { get; set; } = string.Empty;

        public double DoubleValue
        {
            get => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
            set => StringValue = value.ToString(CultureInfo.InvariantCulture);
        }

        public float FloatValue
        {
            get => (float)DoubleValue;
            set => DoubleValue = value;
        }

        public bool Enabled { get; set; } = true;

        public NSTextAlignment Alignment { get; set; }
    }
}
