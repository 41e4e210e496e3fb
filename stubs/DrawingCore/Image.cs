// Stands in for System.DrawingCore.Image (System.DrawingCore package, not served here): a picture held as
// SkiaSharp pixels, read from a file and saved through SkiaSharp's encoders.
using System.DrawingCore.Imaging;
using System.IO;
using SkiaSharp;

namespace System.DrawingCore
{
    public abstract class Image : IDisposable
    {
        // The encoders' own default JPEG quality when no Quality parameter is given.
        private const int DefaultQuality = 75;

        internal Image(SKBitmap pixels, ImageFormat rawFormat)
        {
            Pixels = pixels;
            RawFormat = rawFormat;
        }

        public int Width
        {
            get { return Pixels.Width; }
        }

        public int Height
        {
            get { return Pixels.Height; }
        }

        public Size Size
        {
            get { return new Size(Pixels.Width, Pixels.Height); }
        }

        /// <summary>
        /// The format the picture was read in; PNG for a bitmap made in memory.
        /// </summary>
        public ImageFormat RawFormat { get; }

        internal SKBitmap Pixels { get; }

        public static Image FromFile(string filename)
        {
            return new Bitmap(filename);
        }

        public void Save(Stream stream, ImageFormat format)
        {
            Encode(stream, format.Format, DefaultQuality);
        }

        public void Save(string filename, ImageFormat format)
        {
            using (var stream = File.Create(filename))
            {
                Save(stream, format);
            }
        }

        public void Save(Stream stream, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            var quality = DefaultQuality;
            foreach (var parameter in encoderParams.Param)
            {
                if (parameter != null && parameter.Encoder == Imaging.Encoder.Quality)
                {
                    quality = (int)parameter.Values[0];
                }
            }
            Encode(stream, encoder.Format, quality);
        }

        public void Dispose()
        {
            Pixels.Dispose();
        }

        private void Encode(Stream stream, SKEncodedImageFormat format, int quality)
        {
            if (!Pixels.Encode(stream, format, quality))
            {
                throw new InvalidOperationException($"The picture could not be encoded as {format}.");
            }
        }
    }
}
