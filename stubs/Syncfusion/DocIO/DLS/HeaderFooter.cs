// Stand-in for Syncfusion.DocIO.DLS.HeaderFooter of the paid Syncfusion DocIO package: the text
// body of a section's header or footer.
namespace Syncfusion.DocIO.DLS
{
    public class HeaderFooter : WTextBody
    {
        internal HeaderFooter(WSection section) : base(section)
        {
        }
    }
}
