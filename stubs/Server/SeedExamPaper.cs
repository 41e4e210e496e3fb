// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// An exam paper a teacher wrote: its subjects, each with the items it is scored by.
    /// </summary>
    public class SeedExamPaper
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string CreatorId { get; set; }

        public bool IsExercises { get; set; }

        public DateTime CreateTime { get; set; }

        public List<SeedExamSubject> Subjects { get; set; } = new List<SeedExamSubject>();
    }
}
