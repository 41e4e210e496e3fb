// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// An image a student took on a terminal for an exam: a VID file of the storage server
    /// (FileToken); submitted once an answer sheet was handed in on it.
    /// </summary>
    public class SeedTeachingImage
    {
        public string Id { get; set; }

        public string StudentId { get; set; }

        public string FileToken { get; set; }

        public DateTime CreateTime { get; set; }

        public bool IsSubmitted { get; set; }
    }
}
