/*
 * Packs a carotid scan type, a probe and a list of visuals into one byte array and rebuilds them
 * from it. The layout is a one-byte scan type, the probe as a length-prefixed block, a one-byte
 * visual count, then each visual as its own length-prefixed block. FromBytes walks the same order
 * and hands each nested block to AlsarenProbe.FromBytes or AlsarenVisual.FromBytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Common.Vid2.Visuals;
using CarotidType = Alsaren.miviVel.Protocol.Infrastructures.CarotidScanType;

namespace Alsaren.miviVel.Common.Vid2
{
    public class AlsarenCarotid3DPhysicalData
    {
        public CarotidType CarotidType { get;  }
        public IList<AlsarenVisual> AlsarenVisuals { get; }
        public AlsarenProbe AlsarenProbe { get; }

        public AlsarenCarotid3DPhysicalData(CarotidType carotidType, AlsarenProbe alsarenProbe,
            IList<AlsarenVisual> alsarenVisuals)
        {
            AlsarenProbe = alsarenProbe;
            AlsarenVisuals = alsarenVisuals;
            CarotidType = carotidType;
        }

        public byte[] ToBytes()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new AlsarenStreamWriter(stream);

                // The scan type is narrowed to one byte, so its underlying value must lie in 0 to
                // 255 to survive the round trip.
                writer.WriteByte((byte)CarotidType);

                writer.WriteBytes(AlsarenProbe.ToBytes());

                // The count is held in one byte, so the list must have at most 255 visuals for
                // FromBytes to read all of them back.
                writer.WriteByte((byte)AlsarenVisuals.Count);
                foreach (var alsarenVisual in AlsarenVisuals)
                {
                    writer.WriteBytes(alsarenVisual.ToBytes());
                }

                return stream.ToArray();
            }
        }

        public static AlsarenCarotid3DPhysicalData FromBytes(byte[] bytes)
        {
            using (var stream = new System.IO.MemoryStream(bytes) {Position = 0})
            {
                var reader = new AlsarenStreamReader(stream);

                var carotidType = (CarotidType) reader.ReadByte();

                var alsarenProbe = AlsarenProbe.FromBytes(reader.ReadBytes());

                var size = reader.ReadByte();

                var visuals = new List<AlsarenVisual>();
                for (var index = 0; index < size; index++)
                {
                    var visual = AlsarenVisual.FromBytes(reader.ReadBytes());
                    visuals.Add(visual);
                }

                return new AlsarenCarotid3DPhysicalData(carotidType, alsarenProbe :alsarenProbe, alsarenVisuals :visuals);
            }
        }
    }
}
