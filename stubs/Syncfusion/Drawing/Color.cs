// Stand-in for Syncfusion.Drawing.Color of the paid Syncfusion DocIO package: an ARGB colour.
// A default Color is empty, which the .docx writer leaves out ("auto").
namespace Syncfusion.Drawing
{
    public struct Color
    {
        private readonly bool _isKnown;

        private Color(int alpha, int red, int green, int blue)
        {
            A = (byte)alpha;
            R = (byte)red;
            G = (byte)green;
            B = (byte)blue;
            _isKnown = true;
        }

        public static Color Black => FromArgb(0, 0, 0);

        internal byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        internal bool IsEmpty => !_isKnown;

        public static Color FromArgb(int red, int green, int blue)
        {
            return new Color(255, red, green, blue);
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color(alpha, red, green, blue);
        }
    }
}
