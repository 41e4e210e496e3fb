/*
 * Holds an immutable 2D point; with no Equals override, two points with equal X and Y are still
 * different objects.
 */
namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    public class AlsarenPoint
    {
        public AlsarenPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}
