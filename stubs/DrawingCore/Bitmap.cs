// Stands in for System.DrawingCore.Bitmap (System.DrawingCore package, not served here): pixels in a
// SkiaSharp bitmap.
using System.DrawingCore.Imaging;
using SkiaSharp;

namespace System.DrawingCore
{
    public sealed class Bitmap : Image
    {
        public Bitmap(int width, int height)
            : this(width, height, PixelFormat.Format32bppArgb)
        {
        }

        public Bitmap(int width, int height, PixelFormat format)
            : base(CreatePixels(width, height), ImageFormat.Png)
        {
        }

        public Bitmap(string filename)
            : this(SKCodec.Create(filename) ?? throw new ArgumentException($"{filename} is not a picture that can be read."))
        {
        }

        private Bitmap(SKCodec codec)
            : base(SKBitmap.Decode(codec) ?? throw new ArgumentException("The picture could not be decoded."), new ImageFormat(codec.EncodedFormat))
        {
            codec.Dispose();
        }

        public void SetPixel(int x, int y, Color color)
        {
            Pixels.SetPixel(x, y, color.ToSKColor());
        }

        /// <summary>
        /// A new bitmap starts fully transparent. A width or height below 1 throws, as the real one does.
        /// </summary>
        private static SKBitmap CreatePixels(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException($"A bitmap of {width}x{height} pixels cannot be made.");
            }
            var pixels = new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul));
            pixels.Erase(SKColors.Transparent);
            return pixels;
        }
    }
}
