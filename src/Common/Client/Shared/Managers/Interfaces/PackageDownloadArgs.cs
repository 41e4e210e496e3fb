/*
 * Reports a package download state: whether it finished, and the file path given with it.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class PackageDownloadArgs
    {
        public bool Finished { get; }

        public string FilePath { get; }

        public PackageDownloadArgs(bool finished, string filePath)
        {
            Finished = finished;
            FilePath = filePath;
        }
    }
}
