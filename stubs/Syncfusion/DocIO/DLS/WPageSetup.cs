// Stand-in for Syncfusion.DocIO.DLS.WPageSetup of the paid Syncfusion DocIO package: page size,
// margins, header and footer distances and page numbering of a section, in points. A new section
// is US Letter with Word's 1.25 inch side and 1 inch top and bottom margins.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WPageSetup
    {
        public SizeF PageSize { get; set; } = new SizeF(612, 792);

        public MarginsF Margins { get; set; } = new MarginsF(90, 72, 90, 72);

        public float HeaderDistance { get; set; } = 36;

        public float FooterDistance { get; set; } = 36;

        public bool RestartPageNumbering { get; set; }

        public int PageStartingNumber { get; set; }

        public PageNumberStyle PageNumberStyle { get; set; }

        /// <summary>
        /// The width between the left and right margins, which a new table's columns share.
        /// </summary>
        internal float ClientWidth => PageSize.Width - Margins.Left - Margins.Right;
    }
}
