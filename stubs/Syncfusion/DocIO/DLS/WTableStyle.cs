// Stand-in for the table style of the paid Syncfusion DocIO package (WTable.GetStyle): the paragraph
// format that the paragraphs of its table take.
namespace Syncfusion.DocIO.DLS
{
    public class WTableStyle
    {
        internal WTableStyle()
        {
        }

        public WParagraphFormat ParagraphFormat { get; } = new WParagraphFormat();
    }
}
