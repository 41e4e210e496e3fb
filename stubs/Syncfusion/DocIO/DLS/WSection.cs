// Stand-in for Syncfusion.DocIO.DLS.WSection of the paid Syncfusion DocIO package: a run of pages
// with one page setup, a body, and a header and footer. A section starts on a new page.
namespace Syncfusion.DocIO.DLS
{
    public class WSection : Entity, IWSection
    {
        internal WSection()
        {
            Body = new WTextBody(this);
            HeadersFooters = new WHeadersFooters(this);
        }

        public WTextBody Body { get; }

        public WHeadersFooters HeadersFooters { get; }

        public WPageSetup PageSetup { get; } = new WPageSetup();

        public IWParagraph AddParagraph()
        {
            return Body.AddParagraph();
        }
    }
}
