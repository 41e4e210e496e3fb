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

        /// <summary>
        /// Deletes the file when it exists.
        /// </summary>
        public static void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Deletes the folder with all its files and subfolders, when it exists.
        /// </summary>
        public static void DeleteFolderAndFiles(string folderPath)
        {
            if (Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
            }
        }

        /// <summary>
        /// Writes the object as indented JSON to the file, replacing it.
        /// </summary>
        public static void SaveToJsonFile(object value, string filePath)
        {
            SaveFile(filePath, System.Text.Encoding.UTF8.GetBytes(JsonHelper.SerializerToJsonString(value, true)));
        }
    }
}
