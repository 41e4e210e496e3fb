// Stand-in for Syncfusion.DocIO.DLS.ContentControlType of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public enum ContentControlType
    {
        CheckBox
    }
}
