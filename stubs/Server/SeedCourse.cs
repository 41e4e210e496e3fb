// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace miviVel.Server
{
    /// <summary>
    /// A training course: its teacher, the accounts signed up for it (StudentIds) and its state;
    /// times are UTC, Duration in minutes.
    /// </summary>
    public class SeedCourse
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Information { get; set; } = string.Empty;

        public string TeacherId { get; set; }

        public DateTime StarTime { get; set; }

        public int Duration { get; set; }

        public DateTime Deadline { get; set; }

        public CourseState State { get; set; }

        public ApplyState ApplyState { get; set; }

        public TeacherState TeacherState { get; set; }

        public bool StartInAdvance { get; set; }

        public string ChatTableId { get; set; }

        public DateTime CreateTime { get; set; }

        public List<string> StudentIds { get; set; } = new List<string>();
    }
}
