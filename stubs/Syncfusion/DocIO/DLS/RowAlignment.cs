// Stand-in for Syncfusion.DocIO.DLS.RowAlignment of the paid Syncfusion DocIO package: table alignment.
namespace Syncfusion.DocIO.DLS
{
    public enum RowAlignment
    {
        Left,
        Center,
        Right
    }
}
