/*
 * Turns a mode into a one-byte record and back: ToBytes writes Type as a byte through
 * AlsarenStreamWriter, and FromBytes reads the first byte through AlsarenStreamReader and casts it
 * back to AlsarenModeType.
 */
using System.IO;

namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// One mode of a visual. Its record is one type byte.
    /// </summary>
    public class AlsarenMode
    {
        public AlsarenMode(AlsarenModeType type)
        {
            Type = type;
        }

        public AlsarenModeType Type { get; }

        public byte[] ToBytes()
        {
            using (var stream = new MemoryStream())
            {
                var streamWriter = new AlsarenStreamWriter(stream);
                // Type must fit in one byte for FromBytes to return the same value.
                streamWriter.WriteByte((byte)Type);
                return stream.ToArray();
            }
        }

        public static AlsarenMode FromBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var streamReader = new AlsarenStreamReader(stream);
                return new AlsarenMode((AlsarenModeType)streamReader.ReadByte());
            }
        }
    }
}
