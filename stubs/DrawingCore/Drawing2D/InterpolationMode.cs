// Stands in for System.DrawingCore.Drawing2D.InterpolationMode (System.DrawingCore package, not served here).
namespace System.DrawingCore.Drawing2D
{
    public enum InterpolationMode
    {
        HighQualityBicubic = 7
    }
}
