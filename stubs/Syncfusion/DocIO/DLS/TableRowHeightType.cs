// Stand-in for Syncfusion.DocIO.DLS.TableRowHeightType of the paid Syncfusion DocIO package: AtLeast is the default.
namespace Syncfusion.DocIO.DLS
{
    public enum TableRowHeightType
    {
        AtLeast,
        Exactly
    }
}
