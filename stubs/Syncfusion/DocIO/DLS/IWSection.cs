// Stand-in for Syncfusion.DocIO.DLS.IWSection of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public interface IWSection
    {
        WTextBody Body { get; }

        WHeadersFooters HeadersFooters { get; }

        WPageSetup PageSetup { get; }

        IWParagraph AddParagraph();
    }
}
