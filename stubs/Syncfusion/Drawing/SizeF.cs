// Stand-in for Syncfusion.Drawing.SizeF of the paid Syncfusion DocIO package: a width and height in
// points.
namespace Syncfusion.Drawing
{
    public struct SizeF
    {
        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; }

        internal float Height { get; }
    }
}
