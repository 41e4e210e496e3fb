// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// A log file on a terminal, written at Time (UTC).
    /// </summary>
    public class SeedLog
    {
        public string Name { get; set; }

        public DateTime Time { get; set; }

        public string Content { get; set; }
    }
}
