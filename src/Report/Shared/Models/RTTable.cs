/*
 * Table element that adds an AutoHide flag to the grid. Clone deep-copies cells, keys and row and
 * column definitions into a parentless table, and IsValidIn decides validity against a ReportInfo.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;


namespace Alsaren.miviVel.Report.Shared.Models
{
    public class RTTable : RTGrid, IRTTable
    {
        public bool AutoHide { get; set; }



        public RTTable(IReportElement parent) : base(parent)
        {
            ElementType = ElementType.RTTable;
        }


        public override IElement Clone()
        {
            var rtGrid = new RTTable(null);
            InitializeCloneElement(rtGrid);

            var cells = new Dictionary<CellPostion, ICell>();
            foreach (var kv in Cells)
            {
                // Cells whose clone is not an RTCell are left out of the copied table.
                var rtCell = kv.Value.Clone() as RTCell;

                if (rtCell != null)
                {
                    rtCell.Parent = rtGrid;
                    cells.Add(kv.Key.Clone(), rtCell);
                }
            }

            rtGrid.Cells = cells;
            rtGrid.SetRowDefinitions(RowDefinitions
                .Select(x => new RTRowDefinition {Height = x.Height}).ToList());
            rtGrid.SetColumnDefinitions(ColumnDefinitions
                .Select(x => new RTColumnDefinition {Width = x.Width}).ToList());
            rtGrid.AutoHide = AutoHide;

            return rtGrid;
        }

        protected override RTCell CreateCell()
        {
            return new RTCell(this);
        }

        public bool IsValidIn(ReportInfo reportInfo)
        {
            // A table without AutoHide is always valid. With AutoHide set, at least one logical
            // descendant Element must have a tag in reportInfo, so a table whose descendants match
            // nothing is invalid.
            return !AutoHide || ReportTemplateDocumentHelper.GetLogicalDescendants<Element>((IBlockElement)this).Any(x => x.HasTagIn(reportInfo));
        }

        /// <summary>
        /// The table never counts as tagged by itself.
        /// </summary>
        public override bool HasTagIn(ReportInfo reportInfo)
        {
            return false;
        }
    }
}
