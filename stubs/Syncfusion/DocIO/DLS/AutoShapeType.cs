// Stand-in for Syncfusion.DocIO.DLS.AutoShapeType of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public enum AutoShapeType
    {
        Line
    }
}
