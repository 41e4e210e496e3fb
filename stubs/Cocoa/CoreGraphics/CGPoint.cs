// Stands in for CoreGraphics.CGPoint (Xamarin.Mac): a point.
namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}
