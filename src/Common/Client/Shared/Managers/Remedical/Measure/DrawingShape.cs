using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure
{
    /// <summary>
    /// A measuring shape on an image region. The first touch (AssignRelativeTouchPoint) sets the
    /// start cross, the next one the end cross; Move drags the selected cross by the finger's offset
    /// from where the drag began. The shape is Finished once it is valid.
    /// </summary>
    public abstract class DrawingShape : IDrawingShape
    {
        public event EventHandler DisplayValueChanged;

        public int Index { get; }

        public RegionRect RegionRect { get; }

        public DrawingShapeState State { get; protected set; }

        public bool IsFinished => State == DrawingShapeState.Finished;

        public CrossGuider StartCrossGuider { get; private set; }

        public CrossGuider EndCrossGuider { get; private set; }

        public CrossGuider SelectedCrossGuider { get; private set; }

        /// <summary>
        /// Where the selected cross was when the drag began.
        /// </summary>
        public TouchPoint RelativeStartTouchPoint { get; private set; }

        /// <summary>
        /// Where the finger was when the drag began.
        /// </summary>
        public TouchPoint RelativeTouchPoint { get; private set; }

        public abstract string DisplayValue { get; }

        protected DrawingShape(int index, RegionRect regionRect)
        {
            Index = index;
            RegionRect = regionRect;
            State = DrawingShapeState.Start;
        }

        /// <summary>
        /// The first touch places the start cross; a later one places the end cross where it is
        /// not yet placed. Either way the drag then starts from the selected cross.
        /// </summary>
        public void AssignRelativeTouchPoint(float x, float y)
        {
            if (StartCrossGuider == null)
            {
                StartCrossGuider = new CrossGuider(x, y, RegionRect);
                SelectedCrossGuider = StartCrossGuider;
            }
            else if (EndCrossGuider == null && IsValidEndPoint(x, y))
            {
                var endPoint = GetScaledEndPoint(x, y);
                EndCrossGuider = new CrossGuider(endPoint.GetRealX(RegionRect), endPoint.GetRealY(RegionRect), RegionRect);
                SelectedCrossGuider = EndCrossGuider;
            }
            RelativeTouchPoint = new TouchPoint(x, y);
            RelativeStartTouchPoint = new TouchPoint(SelectedCrossGuider.RealTouchX, SelectedCrossGuider.RealTouchY);
        }

        public void ActiveStartCrossGuider()
        {
            SelectedCrossGuider = StartCrossGuider;
        }

        public virtual void Move(float x, float y)
        {
            x = RelativeStartTouchPoint.X - (RelativeTouchPoint.X - x);
            y = RelativeStartTouchPoint.Y - (RelativeTouchPoint.Y - y);
            if (!IsValidEndPoint(x, y))
            {
                return;
            }
            State = DrawingShapeState.Moving;
            SelectedCrossGuider.Move(x, y);
            OnDisplayValueChanged();
        }

        public bool CanFinish()
        {
            return IsValidShape();
        }

        public void Finished()
        {
            State = DrawingShapeState.Finished;
            OnDisplayValueChanged();
        }

        public abstract bool IsValidShape();

        protected abstract TouchPoint GetScaledEndPoint(float x, float y);

        /// <summary>
        /// Ends the drawing: the crosses stay where they are.
        /// </summary>
        protected void End()
        {
            State = DrawingShapeState.End;
            OnDisplayValueChanged();
        }

        /// <summary>
        /// A point may only lie inside the region.
        /// </summary>
        protected bool IsValidEndPoint(float x, float y)
        {
            return x >= RegionRect.Left && x <= RegionRect.Left + RegionRect.Width
                && y >= RegionRect.Top && y <= RegionRect.Top + RegionRect.Height;
        }

        protected float GetScaleX(float x)
        {
            return (x - RegionRect.Left) / RegionRect.Width;
        }

        protected float GetScaleY(float y)
        {
            return (y - RegionRect.Top) / RegionRect.Height;
        }

        protected double SqrtValue(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        protected void OnDisplayValueChanged()
        {
            DisplayValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
