// Stands in for System.DrawingCore.Graphics (System.DrawingCore package, not served here): draws on a
// bitmap's pixels through a SkiaSharp canvas.
using System.DrawingCore.Drawing2D;
using SkiaSharp;

namespace System.DrawingCore
{
    public sealed class Graphics : IDisposable
    {
        private readonly SKCanvas _canvas;

        private Graphics(SKCanvas canvas)
        {
            _canvas = canvas;
        }

        /// <summary>
        /// Kept for the callers; Skia has no separate compositing quality.
        /// </summary>
        public CompositingQuality CompositingQuality { get; set; }

        public SmoothingMode SmoothingMode { get; set; }

        public InterpolationMode InterpolationMode { get; set; }

        /// <summary>
        /// Kept for the callers; Skia already samples at pixel centres, as HighQuality does.
        /// </summary>
        public PixelOffsetMode PixelOffsetMode { get; set; }

        public static Graphics FromImage(Image image)
        {
            return new Graphics(new SKCanvas(image.Pixels));
        }

        public void Clear(Color color)
        {
            _canvas.Clear(color.ToSKColor());
            _canvas.Flush();
        }

        public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
        {
            Draw(image, SKRect.Create(srcX, srcY, srcWidth, srcHeight), SKRect.Create(destRect.X, destRect.Y, destRect.Width, destRect.Height));
        }

        public void DrawImage(Image image, int x, int y, int width, int height)
        {
            Draw(image, SKRect.Create(0, 0, image.Width, image.Height), SKRect.Create(x, y, width, height));
        }

        public void Dispose()
        {
            _canvas.Dispose();
        }

        private void Draw(Image image, SKRect source, SKRect dest)
        {
            var sampling = InterpolationMode == InterpolationMode.HighQualityBicubic
                ? new SKSamplingOptions(SKCubicResampler.Mitchell)
                : new SKSamplingOptions(SKFilterMode.Linear);
            using (var picture = SKImage.FromBitmap(image.Pixels))
            using (var paint = new SKPaint { IsAntialias = SmoothingMode == SmoothingMode.HighQuality })
            {
                _canvas.DrawImage(picture, source, dest, sampling, paint);
                _canvas.Flush();
            }
        }
    }
}
