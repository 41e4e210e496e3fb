// Stand-in for Syncfusion.DocIO.ShapeVerticalAlignment of the paid Syncfusion DocIO package: None is the default of an inline picture.
namespace Syncfusion.DocIO
{
    public enum ShapeVerticalAlignment
    {
        None,
        Top,
        Center,
        Bottom
    }
}
