namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    /// <summary>
    /// A straight piece of a trace between two scaled points that lie far apart, drawn to close the
    /// gap a quick finger left.
    /// </summary>
    public class AutoFillLine
    {
        public TouchPoint StartPoint { get; }

        public TouchPoint EndPoint { get; }

        public RegionRect RegionRect { get; }

        public AutoFillLine(TouchPoint startPoint, TouchPoint endPoint, RegionRect regionRect)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            RegionRect = regionRect;
        }
    }
}
