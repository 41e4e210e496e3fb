// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// A course video an account uploaded; Duration in seconds, times UTC; PosterToken is a file
    /// of the storage server.
    /// </summary>
    public class SeedVideo
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; } = string.Empty;

        public string Url { get; set; }

        public string PosterToken { get; set; } = string.Empty;

        public int Duration { get; set; }

        public string CreatorId { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
