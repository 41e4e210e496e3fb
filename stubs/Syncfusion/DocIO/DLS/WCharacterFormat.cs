// Stand-in for Syncfusion.DocIO.DLS.WCharacterFormat of the paid Syncfusion DocIO package: font and
// style of a text range or a paragraph mark. The default is Times New Roman 10 pt in the automatic
// colour (an empty TextColor).
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WCharacterFormat
    {
        public string FontName { get; set; } = "Times New Roman";

        public float FontSize { get; set; } = 10;

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Strikeout { get; set; }

        public UnderlineStyle UnderlineStyle { get; set; }

        public Color TextColor { get; set; }
    }
}
