/*
 * Measures a drawn straight line and reports its physical length, converting each axis offset with
 * RegionRect's per-point sizes before SqrtValue combines them.
 */
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    public class StraightLine : DrawingShape
    {
        public StraightLine(int index, RegionRect regionRect) : base(index, regionRect)
        {
        }

        public override string DisplayValue
        {
            get
            {
                // Stays 0.0 until an end point exists, so an unfinished line shows 0.000.
                double distance = 0.0;
                if (EndCrossGuider != null)
                {
                    distance = SqrtValue(System.Math.Abs(EndCrossGuider.RealTouchX - StartCrossGuider.RealTouchX) * RegionRect.XPhysicalPerPoint(),
                        System.Math.Abs(EndCrossGuider.RealTouchY - StartCrossGuider.RealTouchY) * RegionRect.YPhysicalPerPoint());
                }
                // The distance is right-aligned in seven characters with three decimals, so 12.5
                // shows as " 12.500".
                return string.Format($@"{Index}.{"StraightLine".Translate()}:{distance,7:f3} {RegionRect.XUnit}");
            }
        }

        protected override TouchPoint GetScaledEndPoint(float x, float y)
        {
            // X and Y are scaled independently, with no constraint tying the end point to the
            // start.
            float calulatedScaleX = GetScaleX(x);
            float calulatedScaleY = GetScaleY(y);
            return new TouchPoint(calulatedScaleX, calulatedScaleY);
        }

        public override bool IsValidShape()
        {
            // Both the X and Y offsets must be nonzero, so a line lying exactly along one axis is
            // rejected too.
            if (EndCrossGuider != null
                && (System.Math.Abs(EndCrossGuider.RealTouchX - StartCrossGuider.RealTouchX) > 0 &&
                System.Math.Abs(EndCrossGuider.RealTouchY - StartCrossGuider.RealTouchY) > 0))
            {
                return true;
            }
            return false;
        }
    }
}
