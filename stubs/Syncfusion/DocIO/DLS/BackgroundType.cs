// Stand-in for Syncfusion.DocIO.DLS.BackgroundType of the paid Syncfusion DocIO package: NoBackground is the default.
namespace Syncfusion.DocIO.DLS
{
    public enum BackgroundType
    {
        NoBackground,
        Color
    }
}
