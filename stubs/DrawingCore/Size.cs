// Stands in for System.DrawingCore.Size (System.DrawingCore package, not served here).
namespace System.DrawingCore
{
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
