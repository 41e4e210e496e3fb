// Stand-in for Syncfusion.DocIO.DLS.MarginsF of the paid Syncfusion DocIO package: page margins in
// points.
namespace Syncfusion.DocIO.DLS
{
    public class MarginsF
    {
        public MarginsF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        internal float Left { get; }

        internal float Top { get; }

        internal float Right { get; }

        internal float Bottom { get; }
    }
}
