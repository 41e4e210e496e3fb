// Stands in for System.DrawingCore.Imaging.ImageCodecInfo (System.DrawingCore package, not served here):
// the encoders SkiaSharp offers.
using SkiaSharp;

namespace System.DrawingCore.Imaging
{
    public sealed class ImageCodecInfo
    {
        private ImageCodecInfo(string formatDescription, SKEncodedImageFormat format)
        {
            FormatDescription = formatDescription;
            Format = format;
        }

        public string FormatDescription { get; }

        internal SKEncodedImageFormat Format { get; }

        public static ImageCodecInfo[] GetImageEncoders()
        {
            // Only JPEG and PNG here; the real list also has BMP, GIF and TIFF.
            return new[]
            {
                new ImageCodecInfo("JPEG", SKEncodedImageFormat.Jpeg),
                new ImageCodecInfo("PNG", SKEncodedImageFormat.Png)
            };
        }
    }
}
