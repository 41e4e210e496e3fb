// Part of the stand-in for the paid Syncfusion DocIO package: how a table cell takes part in a
// merge, as ApplyHorizontalMerge and ApplyVerticalMerge mark it.
namespace Syncfusion.DocIO.DLS
{
    internal enum CellMerge
    {
        None,
        Start,
        Continue
    }
}
