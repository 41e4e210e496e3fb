// Stand-in for Syncfusion.DocIO.DLS.BorderStyle of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public enum BorderStyle
    {
        None,
        Single,
        DashSmallGap,
        Dot,
        DotDash,
        DotDotDash,
        Double
    }
}
