// Stand-in for Syncfusion.DocIO.DLS.PageNumberStyle of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public enum PageNumberStyle
    {
        Arabic
    }
}
