// Stand-in for Syncfusion.DocIO.DLS.Border of the paid Syncfusion DocIO package: one side of a
// table or cell, LineWidth in points. A border whose type was never set is not written, so a cell
// shows the table's border there.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class Border
    {
        private BorderStyle _borderType;

        public BorderStyle BorderType
        {
            get
            {
                return _borderType;
            }
            set
            {
                _borderType = value;
                IsDefined = true;
            }
        }

        public float LineWidth { get; set; } = 0.5f;

        public Color Color { get; set; }

        internal bool IsDefined { get; private set; }
    }
}
