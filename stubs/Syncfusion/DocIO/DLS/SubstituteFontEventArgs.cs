// Stand-in for Syncfusion.DocIO.DLS.SubstituteFontEventArgs of the paid Syncfusion DocIO package:
// the handler names the font to use in place of one that is missing.
namespace Syncfusion.DocIO.DLS
{
    public class SubstituteFontEventArgs
    {
        public string AlternateFontName { get; set; }
    }
}
