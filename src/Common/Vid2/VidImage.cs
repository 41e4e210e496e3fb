/*
 * Holds one image frame with its index, size, encoded image bytes and attached visuals. It
 * converts the frame to and from the block that AlsarenImageData stores for each image. The layout
 * is an int index, a one-byte visual count, each visual as a length-prefixed block, 16-bit width
 * and height, then the image bytes with a length prefix. AlsarenImageUpdater replaces an image's
 * bytes through IImageDataContainer, while the public setter stays private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Common.Vid2.Visuals;

namespace Alsaren.miviVel.Common.Vid2
{
    public class AlsarenImageUpdater
    {
        private readonly IImageDataContainer _imageDataContainer;

        public AlsarenImageUpdater(AlsarenImage image)
        {
            _imageDataContainer = image;
        }

        /// <summary>
        /// Replaces the bytes in the wrapped image object itself, so any holder of that image sees
        /// the new data.
        /// </summary>
        public void Update(byte[] imageData)
        {
            _imageDataContainer.ImageData = imageData;
        }
    }
    public class AlsarenImage : IImageDataContainer
    {
        public int Index { get; }
        public int Width { get; }
        public int Height { get; }
        public IList<AlsarenVisual> Visuals { get; }
        public byte[] ImageData { get; private set; }

        /// <summary>
        /// Explicit interface implementation: only code holding the image as IImageDataContainer
        /// can set the bytes.
        /// </summary>
        byte[] IImageDataContainer.ImageData
        {
            get { return ImageData; }
            set { ImageData = value; }
        }

        public AlsarenImage(int index, int width, int height, byte[] imageData)
        {
            Visuals = new List<AlsarenVisual>();
            Index = index;
            Width = width;
            Height = height;
            ImageData = imageData;
        }

        public byte[] ToBytes()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new AlsarenStreamWriter(stream);
                writer.WriteInt(Index);
                // The visual count is held in one byte, so at most 255 visuals can be restored by
                // FromBytes.
                writer.WriteByte((byte)Visuals.Count);
                foreach (var alsarenVisual in Visuals)
                {
                    writer.WriteBytes(alsarenVisual.ToBytes());
                }
                // Width and height are narrowed to 16-bit signed values, so they must not exceed
                // 32767 to round-trip.
                writer.WriteShort((short)Width);
                writer.WriteShort((short)Height);
                writer.WriteBytes(ImageData);
                return stream.ToArray();
            }
        }

        public static AlsarenImage FromBytes(byte[] bytes)
        {
            using (var stream = new System.IO.MemoryStream(bytes) {Position = 0})
            {
                var reader = new AlsarenStreamReader(stream);
                var index = reader.ReadInt();
                var size = reader.ReadByte();
                var visuals = new List<AlsarenVisual>();
                for (var index1 = 0; index1 < size; index1++)
                {
                    var visual = AlsarenVisual.FromBytes(reader.ReadBytes());
                    visuals.Add(visual);
                }
                var width = reader.ReadShort();
                var height = reader.ReadShort();
                var imageData = reader.ReadBytes();
                var image = new AlsarenImage(index, width, height, imageData);
                // Visuals are added after construction because the constructor always starts with
                // an empty list.
                foreach (var alsarenVisual in visuals)
                {
                    image.Visuals.Add(alsarenVisual);
                }

                return image;
            }
        }
    }
}
