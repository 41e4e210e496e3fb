using System.IO;

namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// A 2D visual: the base record (header and modes) with type byte V2D.
    /// </summary>
    public class Alsaren2DVisual : AlsarenVisual
    {
        public Alsaren2DVisual()
        {
            VisualType = AlsarenVisualType.V2D;
        }

        /// <summary>
        /// Reads the record AlsarenVisual.ToBytes writes, type byte included.
        /// </summary>
        public static Alsaren2DVisual FromBytes(byte[] bytes)
        {
            var visual = new Alsaren2DVisual();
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
