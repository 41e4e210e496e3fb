using System.IO;

namespace Alsaren.IUS.Common
{
    /// <summary>
    /// Sets up the folders the common parts keep their files in: the program's data folder and the
    /// log folder under it.
    /// </summary>
    public static class CommonInitializer
    {
        public static string LogFolder { get; private set; }

        /// <summary>
        /// A null logFolder means the Logs folder of dataFolder. Both folders are made when missing.
        /// </summary>
        public static void Initialize(string dataFolder, string logFolder)
        {
            Directory.CreateDirectory(dataFolder);
            LogFolder = logFolder ?? Path.Combine(dataFolder, "Logs");
            Directory.CreateDirectory(LogFolder);
        }
    }
}
