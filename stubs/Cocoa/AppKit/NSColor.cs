// Stands in for AppKit.NSColor (Xamarin.Mac): a colour kept as its RGBA components, named when it is
// one of the standard colours.
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        private readonly string _name;
        private readonly double _red;
        private readonly double _green;
        private readonly double _blue;
        private readonly double _alpha;

        private NSColor(string name, double red, double green, double blue, double alpha)
        {
            _name = name;
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
        }

        public static NSColor Clear { get; } = new NSColor("Clear", 0, 0, 0, 0);

        public static NSColor Black { get; } = new NSColor("Black", 0, 0, 0, 1);

        public static NSColor White { get; } = new NSColor("White", 1, 1, 1, 1);

        public static NSColor Gray { get; } = new NSColor("Gray", 0.5, 0.5, 0.5, 1);

        public static NSColor Red { get; } = new NSColor("Red", 1, 0, 0, 1);

        public static NSColor Green { get; } = new NSColor("Green", 0, 1, 0, 1);

        public static NSColor Yellow { get; } = new NSColor("Yellow", 1, 1, 0, 1);

        public CGColor CGColor => new CGColor(_red, _green, _blue, _alpha);

        /// <summary>
        /// Components from 0 to 255.
        /// </summary>
        public static NSColor FromRgb(int red, int green, int blue)
        {
            return new NSColor(null, red / 255.0, green / 255.0, blue / 255.0, 1);
        }

        /// <summary>
        /// Gives the colour's name, or #RRGGBB for one made by FromRgb, with alpha left out, unlike
        /// AppKit, whose description names the colour space and lists the components.
        /// </summary>
        public override string ToString()
        {
            return _name ?? $"#{(int)(_red * 255):X2}{(int)(_green * 255):X2}{(int)(_blue * 255):X2}";
        }
    }
}
