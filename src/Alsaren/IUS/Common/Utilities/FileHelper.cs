using System.IO;

namespace Alsaren.IUS.Common.Utilities
{
    public static class FileHelper
    {
        /// <summary>
        /// Writes the bytes to the file, replacing it, and makes its folder when it is missing.
        /// </summary>
        public static void SaveFile(string filePath, byte[] data)
        {
            var folder = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(filePath, data);
        }
    }
}
