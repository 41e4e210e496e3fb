/*
 * Reads, writes, resizes and re-encodes image files with System.DrawingCore. There are two
 * resizing paths: CreateImageThumbnail goes through GetThumbnailImage and writes PNG, while
 * CompressImage sizes the image with GetFitImageSize and hands it to GetPicThumbnail for JPEG
 * encoding at a chosen quality. Most failures are logged and turned into false, null or an empty
 * array instead of being thrown. Each method opens the files it needs itself, and no state is
 * shared between calls.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Log;
using System.DrawingCore.Imaging;

namespace miviVel.Mac.Helpers
{
    /// <summary>
    /// The class has no fields, so instances carry nothing from one call to the next.
    /// </summary>
    internal class ImageHelper : Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.IImageHelper, IDisposable
    {

        /// <summary>
        /// Returns false without writing when the path is null or empty, or when the image is null
        /// or has no bytes. A write error is logged and also gives false. An existing file at the
        /// path is overwritten.
        /// </summary>
        public bool StoreImageToLocal(byte[] image, string path = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && image != null && image.Any())
                {
                    File.WriteAllBytes(path, image);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Store Image Error：{ex}");
            }
            return false;
        }

        /// <summary>
        /// A missing file gives an empty array, not null. Errors while opening or reading an
        /// existing file are not caught here and reach the caller. FileShare.Read lets other
        /// readers keep the file open at the same time.
        /// </summary>
        public byte[] LoadGalleryImage(string imagePath)
        {
            if (File.Exists(imagePath))
            {

                using (var fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] imageByte = new byte[fs.Length];
                    fs.Read(imageByte, 0, (int)fs.Length);
                    return imageByte;
                }
            }
            else
            {
                return new byte[0];
            }

        }

        /// <summary>
        /// The output is always PNG, whatever the source format. An empty array means the file was
        /// missing or resizing failed.
        /// </summary>
        public byte[] CreateImageThumbnail(string imagePath, int width, int height, bool keepAspectRatio)
        {
            var image = GetThumbnailImage(imagePath, width, height, keepAspectRatio);

            if (image == null)
            {
                return new byte[0];
            }

            // GetThumbnailImage hands over a new bitmap that this method owns, so it is disposed
            // here once it is encoded.
            using (image)
            using (var ms = new MemoryStream())
            {
                image.Save(ms, System.DrawingCore.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Does nothing when the thumbnail can't be made. Errors from saving to previewImagePath
        /// are not caught and reach the caller.
        /// </summary>
        public void CreateImageThumbnail(string imagePath, string previewImagePath, int width, int height, bool keepAspectRatio)
        {            
            var image = GetThumbnailImage(imagePath, width, height, keepAspectRatio);
            if(image != null)
            {            
                using (image)
                {
                    image.Save(previewImagePath, System.DrawingCore.Imaging.ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Unlike the thumbnail methods, this returns null for a missing file or an out-of-range
        /// quality. Quality is accepted from 0 to 100, both ends included.
        /// </summary>
        public byte[] CompressImage(string imagePath, int quality, int maxWidth, int maxHeight, bool isAlbum = false)
        {

            if (!File.Exists(imagePath))
            {
                return null;
            }

            if (quality < 0 || quality > 100)
            {
                Logger.WriteLineError($"Image quality {quality} is out of range (0,100).");
                return null;
            }


            using (var oriImage = System.DrawingCore.Image.FromFile(imagePath))
            {
                var newImageSize = GetFitImageSize(oriImage.Size, new System.DrawingCore.Size(maxWidth, maxHeight));

                return GetPicThumbnail(oriImage, newImageSize.Width, newImageSize.Height, quality);
            }

        }

        /// <summary>
        /// Scales the size down to fit inside maxSize and keeps its aspect ratio. For example,
        /// 4000x3000 into 1000x1000 gives ratios 0.25 and 0.333, so the smaller one is used and the
        /// result is 1000x750. Images that already fit are never enlarged: with a max of 8000x8000
        /// the ratio is 2, so the original size comes back unchanged.
        /// </summary>
        private System.DrawingCore.Size GetFitImageSize(System.DrawingCore.Size originalImageSize, System.DrawingCore.Size maxSize)
        {
            var ratio = Math.Min((double)maxSize.Width / originalImageSize.Width, (double)maxSize.Height / originalImageSize.Height);
            if (ratio > 1)
            {
                return originalImageSize;
            }
            var width = ratio * originalImageSize.Width;
            var height = ratio * originalImageSize.Height;
            // Casting to int truncates, so 1000x750.9 would become 1000x750.
            return new System.DrawingCore.Size((int)width, (int)height);
        }


        /// <summary>
        /// quality is the JPEG quality (0 to 100). This method disposes the image it is given, along
        /// with its own bitmap and graphics. It returns null if drawing or encoding fails.
        /// </summary>
        private byte[] GetPicThumbnail(System.DrawingCore.Image image, int dWidth, int dHeight, int quality)
        {

            System.DrawingCore.Image iSource = image;

            System.DrawingCore.Bitmap oBitmap = new System.DrawingCore.Bitmap(dWidth, dHeight);
            System.DrawingCore.Graphics oGraphic = System.DrawingCore.Graphics.FromImage(oBitmap);

            try
            {
                System.DrawingCore.Imaging.ImageFormat tFormat = iSource.RawFormat;
                // The WhiteSmoke fill shows through any transparent parts of the source, because
                // JPEG output has no alpha channel.
                oGraphic.Clear(System.DrawingCore.Color.WhiteSmoke);
                oGraphic.CompositingQuality = System.DrawingCore.Drawing2D.CompositingQuality.HighQuality;
                oGraphic.SmoothingMode = System.DrawingCore.Drawing2D.SmoothingMode.HighQuality;
                oGraphic.InterpolationMode = System.DrawingCore.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The whole source rectangle is stretched into dWidth x dHeight, so the caller
                // decides the aspect ratio.
                oGraphic.DrawImage(iSource, new System.DrawingCore.Rectangle(0, 0, dWidth, dHeight), 0, 0, iSource.Width, iSource.Height, System.DrawingCore.GraphicsUnit.Pixel);
                oGraphic.Dispose();

                System.DrawingCore.Imaging.EncoderParameters ep = new System.DrawingCore.Imaging.EncoderParameters();
                long[] qy = new long[1];
                qy[0] = quality;//Setting image quality of quality
                System.DrawingCore.Imaging.EncoderParameter eParam = new System.DrawingCore.Imaging.EncoderParameter(System.DrawingCore.Imaging.Encoder.Quality, qy);
                ep.Param[0] = eParam;
                System.DrawingCore.Imaging.ImageCodecInfo[] arrayICI = System.DrawingCore.Imaging.ImageCodecInfo.GetImageEncoders();
                System.DrawingCore.Imaging.ImageCodecInfo jpegICIinfo = null;

                for (int x = 0; x < arrayICI.Length; x++)
                {
                    // The JPEG encoder is found by its format description. When no encoder
                    // matches, the bitmap is saved in the source's own format, and the quality
                    // parameter is not used.
                    if (arrayICI[x].FormatDescription.Equals("JPEG"))
                    {
                        jpegICIinfo = arrayICI[x];
                        break;
                    }
                }

                using (var ms = new MemoryStream())
                {
                    if (jpegICIinfo != null)
                    {
                        oBitmap.Save(ms, jpegICIinfo, ep);
                    }
                    else
                    {
                        oBitmap.Save(ms, tFormat);
                    }
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ImageHelper GetPicThumbnail error: {ex}");
                return null;
            }
            finally
            {
                oGraphic.Dispose();
                iSource.Dispose();
                oBitmap.Dispose();
            }
        }

        private System.DrawingCore.Image GetThumbnailImage(string imagePath, int width, int height, bool keepAspectRatio)
        {

            if (!File.Exists(imagePath))
            {
                return null;
            }

            try
            {
                var newWidth = width;
                var newHeight = height;

                // With keepAspectRatio the larger of the two scale ratios is used, so the result
                // covers the requested box and one side may be bigger than asked for. For example,
                // 400x200 with 100x100 gives ratios 0.25 and 0.5, so the scale is 0.5 and the
                // result is 200x100. Without it, the image is stretched to exactly width x height.
                if (keepAspectRatio)
                {
                    System.DrawingCore.Size originsize;
                    // The file is opened once here only to read its size, and then opened again
                    // below as a bitmap to draw from.
                    using (System.DrawingCore.Image originimage = System.DrawingCore.Image.FromFile(imagePath))
                    {
                        originsize = originimage.Size;
                    }

                    // Each ratio is rounded to two decimals before it is applied. For example,
                    // 333/1000 becomes 0.33, so a 1000-pixel side becomes 330.
                    var maxRate2 = Math.Max(Math.Round((decimal)width / originsize.Width, 2), Math.Round((decimal)height / originsize.Height, 2));


                    // A scale above 1 would enlarge the image, so the original size is kept
                    // instead.
                    if (maxRate2 > 1)
                    {
                        newWidth = originsize.Width;
                        newHeight = originsize.Height;
                    }
                    else
                    {
                        newWidth = Convert.ToInt32(maxRate2 * (decimal)originsize.Width);
                        newHeight = Convert.ToInt32(maxRate2 * (decimal)originsize.Height);
                    }
                }

                using (var originalImage = new System.DrawingCore.Bitmap(imagePath))
                {
                    var thumbnailImage = new System.DrawingCore.Bitmap(newWidth, newHeight);
                    var g = System.DrawingCore.Graphics.FromImage(thumbnailImage);

                    g.InterpolationMode = System.DrawingCore.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.DrawingCore.Drawing2D.SmoothingMode.HighQuality;
                    g.PixelOffsetMode = System.DrawingCore.Drawing2D.PixelOffsetMode.HighQuality;
                    g.CompositingQuality = System.DrawingCore.Drawing2D.CompositingQuality.HighQuality;
                    g.DrawImage(originalImage, 0, 0, newWidth, newHeight);

                    // The caller owns the returned bitmap and must dispose it. Both public
                    // thumbnail methods do this with a using block.
                    return thumbnailImage;

                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ExtractThumbnail failed, ex:{ex}.");
                return null;
            }
        }

        #region IDispose
        public void Dispose()
        {
        }

        #endregion



    }
}
