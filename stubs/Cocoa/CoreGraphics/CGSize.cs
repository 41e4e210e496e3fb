// Stands in for CoreGraphics.CGSize (Xamarin.Mac): a width and a height.
namespace CoreGraphics
{
    public struct CGSize
    {
        public CGSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
