// Stand-in for Syncfusion.DocIO.DLS.SubstituteFontEventHandler of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public delegate void SubstituteFontEventHandler(object sender, SubstituteFontEventArgs args);
}
