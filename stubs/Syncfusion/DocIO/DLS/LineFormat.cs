// Stand-in for Syncfusion.DocIO.DLS.LineFormat of the paid Syncfusion DocIO package: the stroke of
// a shape, black and 0.75 pt wide unless set.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class LineFormat
    {
        public Color Color { get; set; } = Color.Black;

        public float Weight { get; set; } = 0.75f;

        public LineDashing DashStyle { get; set; }
    }
}
