/*
 * Holds a rectangular area with its scale, offset and indicator, and turns it into a flat byte
 * record and back. ToBytes writes one indicator byte followed by seven doubles. FromBytes reads
 * them back in the same order, so the two methods must change together or records written by one
 * will be misread by the other.
 */
using System.IO;

namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    public class AlsarenTissue3DArea
    {
        public AlsarenTissue3DArea(AlsarenRect bounds, double cmPerPixel, AlsarenPoint globalOffset, AlsarenAreaIndicator indicator)
        {
            Indicator = indicator;
            GlobalOffset = globalOffset;
            CmPerPixel = cmPerPixel;
            Bounds = bounds;
        }

        public AlsarenRect Bounds { get; }

        public double CmPerPixel { get; }

        public AlsarenPoint GlobalOffset { get; }

        public AlsarenAreaIndicator Indicator { get; }

        /// <summary>
        /// Field order is indicator, scale, offset X then Y, and bounds as left, top, right,
        /// bottom; FromBytes depends on exactly this sequence.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] tissue3DAreaBytes;
            using (var stream = new MemoryStream())
            {
                var streamWriter = new AlsarenStreamWriter(stream);
                streamWriter.WriteByte((byte)Indicator);
                streamWriter.WriteDouble(CmPerPixel);
                streamWriter.WriteDouble(GlobalOffset.X);
                streamWriter.WriteDouble(GlobalOffset.Y);
                streamWriter.WriteDouble(Bounds.Left);
                streamWriter.WriteDouble(Bounds.Top);
                streamWriter.WriteDouble(Bounds.Right);
                streamWriter.WriteDouble(Bounds.Bottom);

                tissue3DAreaBytes = stream.ToArray();
            }
            return tissue3DAreaBytes;
        }

        /// <summary>
        /// Expects at least the bytes ToBytes produces; the indicator byte is cast to the enum
        /// without checking that it names a defined member.
        /// </summary>
        public static AlsarenTissue3DArea FromBytes(byte[] tissue3DAreaData)
        {
            AlsarenTissue3DArea tissue3DArea;
            using (var stream = new MemoryStream(tissue3DAreaData))
            {
                var streamReader = new AlsarenStreamReader(stream);
                var indicator = (AlsarenAreaIndicator)streamReader.ReadByte();
                var cmPerPixel = streamReader.ReadDouble();
                double offsetX = streamReader.ReadDouble();
                double offsetY = streamReader.ReadDouble();
                var globalOffset = new AlsarenPoint(offsetX, offsetY);
                double left = streamReader.ReadDouble();
                double top = streamReader.ReadDouble();
                double right = streamReader.ReadDouble();
                double bottom = streamReader.ReadDouble();
                // Bounds are rebuilt from two corner points, top-left then bottom-right, matching
                // how ToBytes wrote Left, Top, Right, Bottom.
                var bounds = new AlsarenRect(new AlsarenPoint(left, top), new AlsarenPoint(right, bottom));
                tissue3DArea = new AlsarenTissue3DArea(bounds, cmPerPixel, globalOffset, indicator);
            }
            return tissue3DArea;
        }
    }
}
