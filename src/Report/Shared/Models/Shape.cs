/*
 * Base for drawn shapes, defaulting to a black stroke one unit thick. Its clone helper copies the
 * shared element fields, then stroke and thickness, onto the given shape.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;


namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class Shape : InlineElement, IShape
    {

        public RTColor Stroke { get; set; }
        public double Thickness { get; set; }

        protected Shape(IElement parent) : base(parent)
        {
            Stroke = RTColor.Black;
            Thickness = 1;
        }

        protected void InitializeCloneShape(IShape shape)
        {
            InitializeCloneElement(shape);
            shape.Stroke = Stroke;
            shape.Thickness = Thickness;
        }
    }
}
