// Stands in for System.DrawingCore.Drawing2D.SmoothingMode (System.DrawingCore package, not served here).
namespace System.DrawingCore.Drawing2D
{
    public enum SmoothingMode
    {
        HighQuality = 2
    }
}
