using System.IO;

namespace Alsaren.IUS.Common.Utilities
{
    /// <summary>
    /// The MD5 digest of data, as raw bytes.
    /// </summary>
    public static class MD5
    {
        public static byte[] GetHash(Stream stream)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(stream);
            }
        }
    }
}
