// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// A patch and its file, stored under FileToken. MinVersion lists the application versions it
    /// applies to, MaxVersion the OS versions.
    /// </summary>
    public class SeedPatch
    {
        public string Id { get; set; }

        public string PatchName { get; set; }

        public string MinVersion { get; set; }

        public string MaxVersion { get; set; }

        public string Description { get; set; }

        public DateTime CreateTime { get; set; }

        public string FileToken { get; set; }

        public string Content { get; set; }
    }
}
