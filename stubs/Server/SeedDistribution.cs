// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// An exam paper a teacher handed out to a class, to be answered between StartTime and
    /// EndTime (UTC).
    /// </summary>
    public class SeedDistribution
    {
        public string Id { get; set; }

        public string ExamPaperId { get; set; }

        public string ClassId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
