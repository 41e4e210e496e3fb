namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    /// <summary>
    /// A cross marking one end of a shape on screen; ScaleTouchPoint is where it lies in the
    /// region.
    /// </summary>
    public class CrossGuider
    {
        private readonly RegionRect _regionRect;

        public float RealTouchX { get; private set; }

        public float RealTouchY { get; private set; }

        public TouchPoint ScaleTouchPoint =>
            new TouchPoint((RealTouchX - _regionRect.Left) / _regionRect.Width, (RealTouchY - _regionRect.Top) / _regionRect.Height);

        public CrossGuider(float x, float y, RegionRect regionRect)
        {
            _regionRect = regionRect;
            Move(x, y);
        }

        public void Move(float x, float y)
        {
            RealTouchX = x;
            RealTouchY = y;
        }
    }
}
