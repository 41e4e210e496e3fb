// Stand-in for Syncfusion.DocIO.DLS.WParagraphFormat of the paid Syncfusion DocIO package, in
// points. LineSpacing is a multiple of single spacing counted in twelfths, so 12 is single and 15 is
// 1.25 lines.
namespace Syncfusion.DocIO.DLS
{
    public class WParagraphFormat
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }

        public float LineSpacing { get; set; } = 12;

        public float BeforeSpacing { get; set; }

        public float AfterSpacing { get; set; }

        public float LeftIndent { get; set; }

        /// <summary>
        /// Keep with next.
        /// </summary>
        public bool KeepFollow { get; set; }

        /// <summary>
        /// Keep the lines together.
        /// </summary>
        public bool Keep { get; set; }
    }
}
