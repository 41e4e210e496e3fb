// Stand-in for Syncfusion.DocIO.DLS.FontSettings of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public class FontSettings
    {
        /// <summary>
        /// Raised only when a document is drawn (to an image or PDF) and a font is missing. Saving
        /// a .docx draws nothing, and the stand-in has no drawing, so it is never raised here: the
        /// .docx keeps the font names as given and the reader substitutes.
        /// </summary>
        public event SubstituteFontEventHandler SubstituteFont;
    }
}
