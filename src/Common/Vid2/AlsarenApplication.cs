/*
 * Immutable record of five values that round-trips through a byte array. ToBytes writes the four
 * strings as length-prefixed UTF-16 text followed by a one-byte bool, and FromBytes reads them
 * back in the same order, so the two methods must change together. These bytes are nested inside
 * AlsarenProbe's serialised form.
 */
namespace Alsaren.miviVel.Common.Vid2
{
    public class AlsarenApplication
    {
        public string ApplicationId { get; }
        public string ApplicationOriginalId { get; }
        public string ApplicationName { get; }
        public string ApplicationCategoryName { get; }
        public bool IsUserDefined { get; }

        public AlsarenApplication(string applicationId, string applicationOriginalId, string applicationName,
            string applicationCategoryName, bool isUserDefined)
        {
            ApplicationId = applicationId;
            ApplicationOriginalId = applicationOriginalId;
            ApplicationName = applicationName;
            ApplicationCategoryName = applicationCategoryName;
            IsUserDefined = isUserDefined;
        }

        /// <summary>
        /// Each string must be non-null here, since the writer encodes it before writing its
        /// prefix; an empty string is stored as a zero length prefix alone.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new AlsarenStreamWriter(stream);
                writer.WriteString(ApplicationId);
                writer.WriteString(ApplicationOriginalId);
                writer.WriteString(ApplicationName);
                writer.WriteString(ApplicationCategoryName);
                writer.WriteBool(IsUserDefined);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Fields are read strictly in write order; a truncated array makes a length prefix exceed
        /// the remaining bytes, and ReadString then throws InvalidDataException.
        /// </summary>
        public static AlsarenApplication FromBytes(byte[] bytes)
        {
            using (var stream = new System.IO.MemoryStream(bytes) {Position = 0})
            {
                var reader = new AlsarenStreamReader(stream);
                var applicationId = reader.ReadString();
                var applicationOriginalId = reader.ReadString();
                var applicationName = reader.ReadString();
                var applicationCategoryName = reader.ReadString();
                var isUserDefined = reader.ReadBool();
                return new AlsarenApplication(applicationId, applicationOriginalId,
                    applicationName, applicationCategoryName, isUserDefined);
            }
        }
    }
}
