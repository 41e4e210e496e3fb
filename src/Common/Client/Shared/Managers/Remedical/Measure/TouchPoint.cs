namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    /// <summary>
    /// A point. Scaled points hold 0..1 across the region; GetRealX and GetRealY give where such a
    /// point lies on screen.
    /// </summary>
    public class TouchPoint
    {
        public float X { get; }

        public float Y { get; }

        public TouchPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float GetRealX(RegionRect regionRect)
        {
            return regionRect.Left + X * regionRect.Width;
        }

        public float GetRealY(RegionRect regionRect)
        {
            return regionRect.Top + Y * regionRect.Height;
        }
    }
}
