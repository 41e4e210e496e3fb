// Stands in for System.DrawingCore.GraphicsUnit (System.DrawingCore package, not served here).
namespace System.DrawingCore
{
    public enum GraphicsUnit
    {
        Pixel = 2
    }
}
