// Stand-in for Syncfusion.DocIO.DLS.RowFormat of the paid Syncfusion DocIO package, as the format of
// a whole table (WTable.TableFormat). CellSpacing is in points: cells stand twice that apart.
namespace Syncfusion.DocIO.DLS
{
    public class RowFormat
    {
        public Borders Borders { get; } = new Borders();

        public Paddings Paddings { get; } = new Paddings();

        public RowAlignment HorizontalAlignment { get; set; }

        public float CellSpacing { get; set; }
    }
}
