/*
 * Base visual that carries display settings and a list of modes, and serializes them as a header
 * of single bytes followed by each mode's own bytes. FromBytes peeks at the first byte to choose
 * the 2D or 3D subclass, which then parses the whole array itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    public class AlsarenVisual
    {
        /// <summary>
        /// Written as the first byte of every record and read back by FromBytes to pick the
        /// subclass; the base constructor does not set it.
        /// </summary>
        protected AlsarenVisualType VisualType;

        public AlsarenVisual()
        {
            ActiveModeType = AlsarenModeType.Undefined;
            Modes = new List<AlsarenMode>();
            Indicator = AlsarenVisualIndicator.A;
            DisplayMode = AlsarenDisplayMode.Normal;
        }

        public AlsarenDisplayMode DisplayMode { get; set; }
        public AlsarenVisualIndicator Indicator { get; set; }
        public AlsarenModeType ActiveModeType { get; set; }
        public IList<AlsarenMode> Modes { get; }


        public virtual byte[] ToBytes()
        {
            byte[] visualBytes;
            using (var stream = new MemoryStream())
            {
                var streamWriter = new AlsarenStreamWriter(stream);
                streamWriter.WriteByte((byte)VisualType);
                streamWriter.WriteByte((byte)DisplayMode);
                streamWriter.WriteByte((byte)Indicator);
                streamWriter.WriteByte((byte)ActiveModeType);
                // The count takes one byte, so only counts from 0 to 255 can be recorded
                // faithfully.
                streamWriter.WriteByte((byte)Modes.Count);

                foreach (AlsarenMode mode in Modes)
                {
                    streamWriter.WriteBytes(mode.ToBytes());
                }

                visualBytes = stream.ToArray();
            }
            return visualBytes;
        }

        /// <summary>
        /// The full array, type byte included, is handed to the subclass parser, so the reader here
        /// is used only to pick the subclass; any other type value returns null.
        /// </summary>
        public static AlsarenVisual FromBytes(byte[] bytes)
        {
            AlsarenVisual visual = null;
            using (var stream = new MemoryStream(bytes))
            {
                stream.Position = 0;
                var streamReader = new AlsarenStreamReader(stream);

                var visualType = streamReader.ReadByte();

                if (visualType == (byte)AlsarenVisualType.V2D)
                {
                    visual = Alsaren2DVisual.FromBytes(bytes);
                }
                if (visualType == (byte)AlsarenVisualType.V3D)
                {
                    visual = Alsaren3DVisual.FromBytes(bytes);
                }
            }

            return visual;
        }
    }
}
