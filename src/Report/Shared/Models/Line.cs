/*
 * A line shape with a width and border style, solid by default; Clone copies the shape settings,
 * width and style onto a new instance created with a null parent.
 */
using Newtonsoft.Json;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class Line : Shape, ILine
    {
        public double Width { get; set; }

        public RTBorderStyle BorderStyle { get; set; }

        public Line(IElement parent): base(parent)
        {
            ElementType =  ElementType.Line;
            BorderStyle = RTBorderStyle.Solid;
        }

        public override IElement Clone()
        {
            var clone = new Line(null);
            InitializeCloneShape(clone);
            clone.Width = Width;
            clone.BorderStyle = BorderStyle;
            return clone;
        }
    }
}
