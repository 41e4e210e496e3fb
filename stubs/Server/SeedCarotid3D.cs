// Part of the stand-in for the cloud server (see Program.cs).
using Alsaren.miviVel.Protocol.Infrastructures;

namespace miviVel.Server
{
    /// <summary>
    /// The carotid 3D model of an image: its surface and model files are files of the storage
    /// server, by file name.
    /// </summary>
    public class SeedCarotid3D
    {
        public CarotidScanType ScanType { get; set; }

        public CarotidScanDirection ScanDirection { get; set; }

        public string SurfaceFileToken { get; set; }

        public string MdlFileToken { get; set; }
    }
}
