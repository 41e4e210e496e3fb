// Stand-in for Syncfusion.DocIO.DLS.Paddings of the paid Syncfusion DocIO package: the room between
// a table's cell borders and their content, in points; 5.4 left and right and none above and below
// unless set.
namespace Syncfusion.DocIO.DLS
{
    public class Paddings
    {
        /// <summary>
        /// Sets all four sides; reads as the top padding.
        /// </summary>
        public float All
        {
            get
            {
                return Top;
            }
            set
            {
                Left = Top = Right = Bottom = value;
            }
        }

        public float Top { get; set; }

        internal float Left { get; private set; } = 5.4f;

        internal float Right { get; private set; } = 5.4f;

        internal float Bottom { get; private set; }
    }
}
