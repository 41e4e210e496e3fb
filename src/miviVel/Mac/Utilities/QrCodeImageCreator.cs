/*
 * Encodes text into a QR code PNG. ZXing's QRCodeWriter turns the text into a BitMatrix, using a
 * UTF-8 character set hint so that non-ASCII text encodes. toBitmap then paints that matrix pixel
 * by pixel into a 32-bit ARGB bitmap, which is saved as PNG into a MemoryStream. The stream is
 * returned rewound to position zero so the caller reads from the first byte, and the caller owns
 * it.
 */
using System.IO;
using System.Collections.Generic;
using ZXing;
using ZXing.QrCode;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace miviVel.Mac.Utilities
{
    public class QrCodeImageCreator : IQrCodeImageCreator
    {
        public Stream CreateImage(int width, int height, string content)
        {
            var qrcodeWriter = new QRCodeWriter();
            IDictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "UTF-8" } };
            var bitmap = toBitmap(qrcodeWriter.encode(content, BarcodeFormat.QR_CODE, width, height, hints));
            Stream stream= new MemoryStream();
            bitmap.Save(stream, System.DrawingCore.Imaging.ImageFormat.Png);
            stream.Seek(0, SeekOrigin.Begin);
            stream.Position = 0;
            return stream;
        }

        private System.DrawingCore.Bitmap toBitmap(ZXing.Common.BitMatrix matrix)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            System.DrawingCore.Color backColor = System.DrawingCore.ColorTranslator.FromHtml("0xFFFFFFFF");
            System.DrawingCore.Color contColor = System.DrawingCore.ColorTranslator.FromHtml("0xFF000000");
            // The bitmap takes its size from the matrix, so one set matrix cell maps to one pixel.
            System.DrawingCore.Bitmap bmap = new System.DrawingCore.Bitmap(width, height, System.DrawingCore.Imaging.PixelFormat.Format32bppArgb);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // The matrix is indexed column first and then row; set cells get the content
                    // color and all other cells the background color.
                    bmap.SetPixel(x, y, matrix[x, y] ? contColor : backColor);
                }
            }
            return bmap;
        }
    }
}
