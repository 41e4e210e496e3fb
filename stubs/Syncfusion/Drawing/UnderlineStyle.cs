// Stand-in for Syncfusion.Drawing.UnderlineStyle of the paid Syncfusion DocIO package.
namespace Syncfusion.Drawing
{
    public enum UnderlineStyle
    {
        None,
        Single,
        Words
    }
}
