// Stand-in for Syncfusion.DocIO.ShapeHorizontalAlignment of the paid Syncfusion DocIO package: None is the default of an inline picture.
namespace Syncfusion.DocIO
{
    public enum ShapeHorizontalAlignment
    {
        None,
        Left,
        Center,
        Right
    }
}
