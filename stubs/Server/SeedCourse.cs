// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace miviVel.Server
{
    /// <summary>
    /// A training course: its teacher, the accounts signed up for it (StudentIds), its assistants
    /// among them, its state and which of its live channels are on; times are UTC, Duration in
    /// minutes. Poster is a file token of the storage server.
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

        public string Poster { get; set; } = string.Empty;

        public string TerminalId { get; set; } = string.Empty;

        public LiveDataSourceType LiveDataSourceType { get; set; }

        public bool ScreenActive { get; set; }

        public bool CameraActive { get; set; }

        public bool TerminalActive { get; set; }

        public DateTime CreateTime { get; set; }

        public List<string> StudentIds { get; set; } = new List<string>();

        public List<string> AssistantIds { get; set; } = new List<string>();
    }
}
