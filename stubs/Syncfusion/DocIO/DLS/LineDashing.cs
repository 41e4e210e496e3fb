// Stand-in for Syncfusion.DocIO.DLS.LineDashing of the paid Syncfusion DocIO package: Solid is the default.
namespace Syncfusion.DocIO.DLS
{
    public enum LineDashing
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }
}
