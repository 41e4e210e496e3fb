// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// An account's scored comment on an image; the times are UTC.
    /// </summary>
    public class SeedComment
    {
        public string Id { get; set; }

        public string AccountId { get; set; }

        public string Description { get; set; }

        public double Score { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime ModifyTime { get; set; }
    }
}
