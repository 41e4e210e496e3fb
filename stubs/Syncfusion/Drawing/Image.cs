// Stand-in for Syncfusion.Drawing.Image of the paid Syncfusion DocIO package: reads the pixel size
// and kind of a PNG, JPEG, GIF or BMP image from its header, without decoding the pixels.
using System;
using System.IO;

namespace Syncfusion.Drawing
{
    public class Image
    {
        private Image(int width, int height, string contentType)
        {
            Width = width;
            Height = height;
            ContentType = contentType;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// The MIME type the image is stored under in a .docx package.
        /// </summary>
        internal string ContentType { get; }

        public static Image FromStream(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return FromBytes(memory.ToArray());
            }
        }

        internal static Image FromBytes(byte[] b)
        {
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                return new Image(BigEndian(b, 16, 4), BigEndian(b, 20, 4), "image/png");
            }
            if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                return new Image(LittleEndian(b, 6, 2), LittleEndian(b, 8, 2), "image/gif");
            }
            if (b.Length >= 26 && b[0] == 'B' && b[1] == 'M')
            {
                // A bottom-up bitmap stores its height as a negative number.
                return new Image(LittleEndian(b, 18, 4), Math.Abs(LittleEndian(b, 22, 4)), "image/bmp");
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                var position = 2;
                while (position + 9 < b.Length && b[position] == 0xFF)
                {
                    var marker = b[position + 1];
                    // SOF0..SOF15 carry the frame size; C4 (DHT), C8 (JPG) and CC (DAC) do not.
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return new Image(BigEndian(b, position + 7, 2), BigEndian(b, position + 5, 2), "image/jpeg");
                    }
                    position += 2 + BigEndian(b, position + 2, 2);
                }
            }
            throw new ArgumentException("Parameter is not valid: not a PNG, JPEG, GIF or BMP image.");
        }

        private static int BigEndian(byte[] bytes, int offset, int count)
        {
            var value = 0;
            for (var i = 0; i < count; i++)
            {
                value = (value << 8) | bytes[offset + i];
            }
            return value;
        }

        private static int LittleEndian(byte[] bytes, int offset, int count)
        {
            var value = 0;
            for (var i = count - 1; i >= 0; i--)
            {
                value = (value << 8) | bytes[offset + i];
            }
            return value;
        }
    }
}
