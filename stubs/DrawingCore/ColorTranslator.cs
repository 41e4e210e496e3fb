// Stands in for System.DrawingCore.ColorTranslator (System.DrawingCore package, not served here).
using System.Globalization;

namespace System.DrawingCore
{
    public static class ColorTranslator
    {
        /// <summary>
        /// Reads "#RRGGBB" (opaque) or a hex number "0xAARRGGBB", the form the callers pass.
        /// </summary>
        public static Color FromHtml(string htmlColor)
        {
            if (htmlColor.StartsWith("#"))
            {
                return Color.FromArgb(0xFF000000 | uint.Parse(htmlColor.Substring(1), NumberStyles.HexNumber));
            }
            return Color.FromArgb(uint.Parse(htmlColor.Substring(2), NumberStyles.HexNumber));
        }
    }
}
