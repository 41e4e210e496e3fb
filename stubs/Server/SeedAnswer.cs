// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// The answer to one subject: the frame of the image it marks (-1 when unanswered) and its
    /// score items.
    /// </summary>
    public class SeedAnswer
    {
        public string SubjectId { get; set; }

        public int TargetTime { get; set; } = -1;

        public List<SeedScoreItem> ScoreItems { get; set; } = new List<SeedScoreItem>();
    }
}
