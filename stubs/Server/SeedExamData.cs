// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// An image (or cine) of an exam record: its VID file and its preview picture are files of
    /// the storage server, by file name. CreateTime is UTC.
    /// </summary>
    public class SeedExamData
    {
        public string Id { get; set; }

        public string RecordId { get; set; }

        public string Application { get; set; }

        public bool IsMovie { get; set; }

        public DateTime CreateTime { get; set; }

        public string FileToken { get; set; }

        public string PreviewFileToken { get; set; }

        public List<SeedComment> Comments { get; set; } = new List<SeedComment>();

        /// <summary>
        /// Null for an image without carotid 3D data.
        /// </summary>
        public SeedCarotid3D Carotid3D { get; set; }
    }
}
