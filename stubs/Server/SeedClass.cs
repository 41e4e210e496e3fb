// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// A class of a teacher and its students; CreateTime is UTC.
    /// </summary>
    public class SeedClass
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; } = string.Empty;

        public string TeacherId { get; set; }

        public DateTime CreateTime { get; set; }

        public List<string> StudentIds { get; set; } = new List<string>();
    }
}
