/*
 * Implements a freehand area measurement drawn by dragging its start or end cross guider. Each
 * accepted move stores a point in ScalePoints, skips points too close to the previous one and
 * records an AutoFillLine across large jumps. Once the two guiders meet with at least three
 * points, the shape closes itself and ignores later moves. The displayed value is the area of the
 * polygon those points form, in physical units.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.IUS.Common.Utilities;

    /// <summary>
    /// Trace area represents a measurement of area of interest.
    /// </summary>
    public class TraceArea : DrawingShape
    {
        public const int PointRadius = 5;
        /// <summary>
        /// A jump longer than this between consecutive points gets an AutoFillLine; a move within
        /// _pointNearbyDistance (20) adds no point.
        /// </summary>
        private const int PointFarAwayDistance = 60;

        private readonly int _pointNearbyDistance = 20;
        public List<TouchPoint> ScalePoints { get; }
        public List<AutoFillLine> AutoFillLines { get; }
        /// <summary>
        /// Set by AutoEnd; from then on Move returns at once.
        /// </summary>
        public bool IsAutoEnd { get; private set; }

        public TraceArea(int index, RegionRect regionRect)
            : base(index, regionRect)
        {
            this.AutoFillLines = new List<AutoFillLine>();
            this.ScalePoints = new List<TouchPoint>();
        }

        /// <summary>
        /// Only the X axis unit picks the label, and units other than cm and mm get none.
        /// </summary>
        private string GetAreaUnit()
        {
            switch (this.RegionRect.XUnit)
            {
                case Alsaren.miviVel.Common.Vid2.Visuals.AlsarenUnit.cm:
                    return "cm²";

                case Alsaren.miviVel.Common.Vid2.Visuals.AlsarenUnit.mm:
                    return "mm²";
            }

            return string.Empty;
        }

        public override string DisplayValue
        {
            get
            {
                double area = this.CalculateArea();
                return $"{this.Index}.{"TraceArea".Translate()}:{area,7:f3} {this.GetAreaUnit()}";
            }
        }

        /// <summary>
        /// Fans triangles out from the first point. Each term is twice the signed area of the
        /// triangle formed by point 0 and points i and i+1, so half the sum is the area of the
        /// closed polygon. For (0,0), (2,0), (2,1), (0,1) the terms are 2 and 2, which gives 4 / 2
        /// = 2. With fewer than three points the loop does not run and the area is 0.
        /// </summary>
        private double CalculateArea()
        {
            if (!this.ScalePoints.Any())
            {
                return 0;
            }

            double area = 0;
            var x1 = this.GetPhysicalX(this.ScalePoints[0]);
            var y1 = this.GetPhysicalY(this.ScalePoints[0]);
            for (int i = 1; i < this.ScalePoints.Count - 1; i++)
            {
                var x2 = this.GetPhysicalX(this.ScalePoints[i]);
                var y2 = this.GetPhysicalY(this.ScalePoints[i]);
                var x3 = this.GetPhysicalX(this.ScalePoints[i + 1]);
                var y3 = this.GetPhysicalY(this.ScalePoints[i + 1]);

                area += ((x1 * y2) - (y1 * x2)) + (y1 * x3) - (x1 * y3) + (x2 * y3) - (x3 * y2);
            }

            // Abs makes the result the same whichever direction the outline was drawn; the value
            // is rounded to 2 decimals.
            return Math.Round(Math.Abs(-area / 2), 2);
        }

        private double GetPhysicalX(TouchPoint touchPoint)
        {
            // Converts a stored point to real coordinates, then scales it by the region's physical
            // size per point on that axis.
            return touchPoint.GetRealX(this.RegionRect) * this.RegionRect.XPhysicalPerPoint();
        }

        private double GetPhysicalY(TouchPoint touchPoint)
        {
            return touchPoint.GetRealY(this.RegionRect) * this.RegionRect.YPhysicalPerPoint();
        }

        /// <summary>
        /// Move to the specified x, y.
        /// </summary>
        /// <param name="x">
        /// The x
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        public override void Move(float x, float y)
        {
            // Shifts the input by the offset between RelativeTouchPoint and
            // RelativeStartTouchPoint. For example, start 100, touch 110 and x 120 give 100 - (110
            // - 120) = 110.
            x = this.RelativeStartTouchPoint.X - (this.RelativeTouchPoint.X - x);
            y = this.RelativeStartTouchPoint.Y - (this.RelativeTouchPoint.Y - y);

            if (this.IsAutoEnd || !this.IsValidEndPoint(x, y))
            {
                return;
            }

            this.State = DrawingShapeState.Moving;
            this.SelectedCrossGuider.Move(x, y);

            // Without an end guider the selected guider still moves, but no point is recorded.
            if (this.EndCrossGuider == null)
            {
                return;
            }

            if (this.SelectedCrossGuider == this.EndCrossGuider)
            {
                this.InsertEnd(x, y);
            }

            if (this.SelectedCrossGuider == this.StartCrossGuider)
            {
                this.InsertHeader(x, y);
            }

            // Checked after the insert, so the closing test sees the newest point count.
            if (this.IsStartEndCrossGuiderNeerby())
            {
                this.AutoEnd();
            }

            this.OnDisplayValueChanged();
        }

        private void InsertHeader(float x, float y)
        {
            Func<TouchPoint> choosePointFunc = () => this.ScalePoints.FirstOrDefault();
            Action addPointAction = () => this.ScalePoints.Insert(0, new TouchPoint(this.GetScaleX(x), this.GetScaleY(y)));
            this.AddPoint(x, y, choosePointFunc, addPointAction);
        }

        private void InsertEnd(float x, float y)
        {
            Func<TouchPoint> choosePointFunc = () => this.ScalePoints.LastOrDefault();
            Action addPointAction = () => this.ScalePoints.Add(new TouchPoint(this.GetScaleX(x), this.GetScaleY(y)));
            this.AddPoint(x, y, choosePointFunc, addPointAction);
        }

        /// <summary>
        /// An empty list takes the point directly, whichever end was asked for. Otherwise the point
        /// is compared in real coordinates with the current first or last point. Within 20 it is
        /// dropped; beyond 60 an AutoFillLine from the old point to the new one is added first; in
        /// between it is simply added.
        /// </summary>
        private void AddPoint(float x, float y, Func<TouchPoint> choosePointFunc, Action addPointAction)
        {
            var existPoint = choosePointFunc();

            if (existPoint == null)
            {
                this.ScalePoints.Add(new TouchPoint(this.GetScaleX(x), this.GetScaleY(y)));
                return;
            }

            var existX = existPoint.GetRealX(this.RegionRect);
            var existY = existPoint.GetRealY(this.RegionRect);

            if (this.IsPointNearby(existX, existY, x, y))
            {
                return;
            }

            if (this.IsPointFarAway(existX, existY, x, y))
            {
                this.AutoFillLines.Add(new AutoFillLine(existPoint, new TouchPoint(this.GetScaleX(x), this.GetScaleY(y)), this.RegionRect));
            }

            addPointAction();
        }

        protected override TouchPoint GetScaledEndPoint(float x, float y)
        {
            // A trace area's end is its start point, which closes the outline.
            return this.StartCrossGuider.ScaleTouchPoint;
        }

        public override bool IsValidShape()
        {
            return this.ScalePoints.Any();
        }

        /// <summary>
        /// Start end crosses guider nearby.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool IsStartEndCrossGuiderNeerby()
        {
            // Requiring at least three points stops a touch near the start, right after beginning,
            // from closing a shape with no area.
            if (this.IsPointNearby(
                this.StartCrossGuider.RealTouchX,
                this.StartCrossGuider.RealTouchY,
                this.EndCrossGuider.RealTouchX,
                this.EndCrossGuider.RealTouchY) && this.ScalePoints.Count >= 3)
            {
                return true;
            }

            return false;
        }

        private bool IsPointNearby(float startPointX, float startPointY, float endPointX, float endPointY)
        {
            if (this.SqrtValue(startPointX - endPointX, startPointY - endPointY) <= this._pointNearbyDistance)
            {
                return true;
            }

            return false;
        }

        private bool IsPointFarAway(float startPointX, float startPointY, float endPointX, float endPointY)
        {
            if (this.SqrtValue(startPointX - endPointX, startPointY - endPointY) > PointFarAwayDistance)
            {
                return true;
            }

            return false;
        }

        private void AutoEnd()
        {
            // Snaps the end guider onto the start guider before ending, so the drawn outline
            // closes exactly.
            this.EndCrossGuider.Move(this.StartCrossGuider.RealTouchX, this.StartCrossGuider.RealTouchY);
            this.End();
            this.IsAutoEnd = true;
            this.State = DrawingShapeState.End;
        }
    }
}
