using System.IO;

namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// A 3D visual: the base record (header and modes) with type byte V3D.
    /// </summary>
    public class Alsaren3DVisual : AlsarenVisual
    {
        public Alsaren3DVisual()
        {
            VisualType = AlsarenVisualType.V3D;
        }

        /// <summary>
        /// Reads the record AlsarenVisual.ToBytes writes, type byte included.
        /// </summary>
        public static Alsaren3DVisual FromBytes(byte[] bytes)
        {
            var visual = new Alsaren3DVisual();
            using (var stream = new MemoryStream(bytes))
            {
                var streamReader = new AlsarenStreamReader(stream);
                streamReader.ReadByte();
                visual.DisplayMode = (AlsarenDisplayMode)streamReader.ReadByte();
                visual.Indicator = (AlsarenVisualIndicator)streamReader.ReadByte();
                visual.ActiveModeType = (AlsarenModeType)streamReader.ReadByte();
                var modeCount = streamReader.ReadByte();
                for (var index = 0; index < modeCount; index++)
                {
                    visual.Modes.Add(AlsarenMode.FromBytes(streamReader.ReadBytes()));
                }
            }
            return visual;
        }
    }
}
