// Stands in for System.DrawingCore.Imaging.ImageFormat (System.DrawingCore package, not served here): the
// file format a picture is read from or saved in, as SkiaSharp names it.
using SkiaSharp;

namespace System.DrawingCore.Imaging
{
    public sealed class ImageFormat
    {
        private static readonly ImageFormat _png = new ImageFormat(SKEncodedImageFormat.Png);

        internal ImageFormat(SKEncodedImageFormat format)
        {
            Format = format;
        }

        public static ImageFormat Png
        {
            get { return _png; }
        }

        internal SKEncodedImageFormat Format { get; }
    }
}
