// Stand-in for Syncfusion.DocIO.DLS.Background of the paid Syncfusion DocIO package: the page
// colour of a document, written when Type is Color.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class Background
    {
        public BackgroundType Type { get; set; }

        public Color Color { get; set; }
    }
}
