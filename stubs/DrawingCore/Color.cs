// Stands in for System.DrawingCore.Color (System.DrawingCore package, not served here): an ARGB colour
// that SkiaSharp draws with.
using SkiaSharp;

namespace System.DrawingCore
{
    public struct Color
    {
        private readonly uint _argb;

        private Color(uint argb)
        {
            _argb = argb;
        }

        public static Color WhiteSmoke
        {
            get { return new Color(0xFFF5F5F5); }
        }

        internal static Color FromArgb(uint argb)
        {
            return new Color(argb);
        }

        internal SKColor ToSKColor()
        {
            return new SKColor(_argb);
        }
    }
}
