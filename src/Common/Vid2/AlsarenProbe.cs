/*
 * Immutable probe description with a name, type, application and frame rate. It is serialised as a
 * length-prefixed UTF-16 name, a one-byte type, the application's bytes as a length-prefixed block
 * and an 8-byte frame rate. FromBytes reads the same order and passes the nested block to
 * AlsarenApplication.FromBytes.
 */
namespace Alsaren.miviVel.Common.Vid2
{
    public class AlsarenProbe
    {
        public string Name { get; }
        public AlsarenProbeType Type { get; }
        public AlsarenApplication Application { get; }
        public double FrameRate { get; }

        public AlsarenProbe(string name, AlsarenProbeType type, AlsarenApplication application, double frameRate)
        {
            Name = name;
            Type = type;
            Application = application;
            FrameRate = frameRate;
        }

        public byte[] ToBytes()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new AlsarenStreamWriter(stream);
                writer.WriteString(Name);
                // The type is narrowed to one byte, so its underlying value must fit in 0 to 255.
                writer.WriteByte((byte)Type);
                // Application must be set. Its bytes are nested as a length-prefixed block so the
                // reader can hand exactly that slice to AlsarenApplication.FromBytes.
                writer.WriteBytes(Application.ToBytes());
                writer.WriteDouble(FrameRate);
                return stream.ToArray();
            }
        }

        public static AlsarenProbe FromBytes(byte[] bytes)
        {
            using (var stream = new System.IO.MemoryStream(bytes) {Position = 0})
            {
                var reader = new AlsarenStreamReader(stream);
                var name = reader.ReadString();
                var type = (AlsarenProbeType)reader.ReadByte();
                var application = AlsarenApplication.FromBytes(reader.ReadBytes());
                var frameRate = reader.ReadDouble();
                return new AlsarenProbe(name, type, application, frameRate);
            }
        }
    }
}
