// Stand-in for Syncfusion.DocIO.DLS.WPicture of the paid Syncfusion DocIO package: an image in line
// with the text, sized in points. It starts at the image's pixel size taken at 96 dpi. As in Word,
// the shape alignments only place a floating picture, so they do not move an inline one.
using Syncfusion.DocIO;
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WPicture : Entity, IWPicture
    {
        internal WPicture(byte[] imageBytes)
        {
            var image = Image.FromBytes(imageBytes);
            ImageBytes = imageBytes;
            ContentType = image.ContentType;
            Width = image.Width * 72f / 96f;
            Height = image.Height * 72f / 96f;
        }

        public float Width { get; set; }

        public float Height { get; set; }

        public ShapeHorizontalAlignment HorizontalAlignment { get; set; }

        public ShapeVerticalAlignment VerticalAlignment { get; set; }

        internal byte[] ImageBytes { get; }

        internal string ContentType { get; }
    }
}
