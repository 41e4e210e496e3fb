// Stands in for System.DrawingCore.Drawing2D.CompositingQuality (System.DrawingCore package, not served here).
namespace System.DrawingCore.Drawing2D
{
    public enum CompositingQuality
    {
        HighQuality = 2
    }
}
