// Stands in for CoreGraphics.CGColor (Xamarin.Mac): a colour as layers take it, kept as its RGBA
// components.
using System.Globalization;

namespace CoreGraphics
{
    public class CGColor
    {
        private readonly double _red;
        private readonly double _green;
        private readonly double _blue;
        private readonly double _alpha;

        internal CGColor(double red, double green, double blue, double alpha)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "rgba({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", _red, _green, _blue, _alpha);
        }
    }
}
