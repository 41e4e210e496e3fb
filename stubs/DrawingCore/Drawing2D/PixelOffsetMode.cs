// Stands in for System.DrawingCore.Drawing2D.PixelOffsetMode (System.DrawingCore package, not served here).
namespace System.DrawingCore.Drawing2D
{
    public enum PixelOffsetMode
    {
        HighQuality = 2
    }
}
