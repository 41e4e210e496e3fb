// Stand-in for Syncfusion.DocIO.DLS.WHeadersFooters of the paid Syncfusion DocIO package: the
// header and footer of a section. An empty one is not written, so the section shows the one of the
// section before it, as Word links them.
namespace Syncfusion.DocIO.DLS
{
    public class WHeadersFooters
    {
        internal WHeadersFooters(WSection section)
        {
            Header = new HeaderFooter(section);
            Footer = new HeaderFooter(section);
        }

        public HeaderFooter Header { get; }

        public HeaderFooter Footer { get; }
    }
}
