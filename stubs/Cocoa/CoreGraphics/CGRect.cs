// Stands in for CoreGraphics.CGRect (Xamarin.Mac): a rectangle, origin at the bottom left.
namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }

        public double GetMaxY()
        {
            return Y + Height;
        }
    }
}
