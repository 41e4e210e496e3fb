// Stand-in for Syncfusion.DocIO.DLS.VerticalAlignment of the paid Syncfusion DocIO package: alignment of a cell's content.
namespace Syncfusion.DocIO.DLS
{
    public enum VerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }
}
