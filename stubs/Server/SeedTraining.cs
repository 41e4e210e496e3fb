// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// The training courses and the course videos the server holds.
    /// </summary>
    public class SeedTraining
    {
        public List<SeedCourse> Courses { get; set; } = new List<SeedCourse>();

        public List<SeedVideo> Videos { get; set; } = new List<SeedVideo>();
    }
}
