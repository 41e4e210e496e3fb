using Alsaren.miviVel.Common.Vid2.Visuals;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    /// <summary>
    /// The image region shapes are drawn on: where it lies on screen (in points) and how large it
    /// is physically, in the units of its axes.
    /// </summary>
    public class RegionRect
    {
        public float Left { get; }

        public float Top { get; }

        public float Width { get; }

        public float Height { get; }

        public double PhysicalWidth { get; }

        public double PhysicalHeight { get; }

        public AlsarenUnit XUnit { get; }

        public RegionRect(float left, float top, float width, float height, double physicalWidth, double physicalHeight, AlsarenUnit xUnit, AlsarenUnit yUnit)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            PhysicalWidth = physicalWidth;
            PhysicalHeight = physicalHeight;
            XUnit = xUnit;
        }

        public double XPhysicalPerPoint()
        {
            return PhysicalWidth / Width;
        }

        public double YPhysicalPerPoint()
        {
            return PhysicalHeight / Height;
        }
    }
}
