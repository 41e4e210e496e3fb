// Stand-in for Syncfusion.DocIO.DLS.WTableCell of the paid Syncfusion DocIO package: a cell of a
// table row, a text body of its own; Width in points.
namespace Syncfusion.DocIO.DLS
{
    public class WTableCell : WTextBody
    {
        internal WTableCell(WTableRow row, float width) : base(row)
        {
            Width = width;
        }

        public float Width { get; set; }

        public CellFormat CellFormat { get; } = new CellFormat();
    }
}
