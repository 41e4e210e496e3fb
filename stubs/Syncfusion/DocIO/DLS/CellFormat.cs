// Stand-in for Syncfusion.DocIO.DLS.CellFormat of the paid Syncfusion DocIO package: alignment,
// borders, shading and merge state of a table cell. An empty BackColor leaves the cell unshaded.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class CellFormat
    {
        public VerticalAlignment VerticalAlignment { get; set; }

        public Borders Borders { get; } = new Borders();

        public Color BackColor { get; set; }

        internal CellMerge HorizontalMerge { get; set; }

        internal CellMerge VerticalMerge { get; set; }
    }
}
