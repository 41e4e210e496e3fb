// Stands in for System.DrawingCore.Imaging.PixelFormat (System.DrawingCore package, not served here).
namespace System.DrawingCore.Imaging
{
    public enum PixelFormat
    {
        Format32bppArgb = 2498570
    }
}
