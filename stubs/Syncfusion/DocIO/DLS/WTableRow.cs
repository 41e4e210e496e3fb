// Stand-in for Syncfusion.DocIO.DLS.WTableRow of the paid Syncfusion DocIO package: Height in
// points, at least that high unless HeightType is Exactly.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WTableRow : Entity
    {
        private readonly List<WTableCell> _cells = new List<WTableCell>();

        internal WTableRow(WTable table)
        {
            Owner = table;
        }

        public float Height { get; set; }

        public TableRowHeightType HeightType { get; set; }

        public IReadOnlyList<WTableCell> Cells => _cells;

        internal void AddCell(float width)
        {
            var cell = new WTableCell(this, width);
            cell.AddParagraph();
            _cells.Add(cell);
        }
    }
}
