// Stand-in for Syncfusion.DocIO.DLS.HorizontalAlignment of the paid Syncfusion DocIO package: paragraph alignment.
namespace Syncfusion.DocIO.DLS
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}
