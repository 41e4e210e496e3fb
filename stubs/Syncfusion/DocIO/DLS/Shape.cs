// Stand-in for Syncfusion.DocIO.DLS.Shape of the paid Syncfusion DocIO package: a drawn shape (only
// the straight line is used) floating in front of the text, placed at the start of its paragraph
// and VerticalPosition points below the paragraph's top.
namespace Syncfusion.DocIO.DLS
{
    public class Shape : Entity
    {
        internal Shape(AutoShapeType autoShapeType, float width, float height)
        {
            AutoShapeType = autoShapeType;
            Width = width;
            Height = height;
        }

        public LineFormat LineFormat { get; } = new LineFormat();

        public float VerticalPosition { get; set; }

        internal AutoShapeType AutoShapeType { get; }

        internal float Width { get; }

        internal float Height { get; }
    }
}
