// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// An exam paper handed out to one student of a class: the time it may be answered in (UTC),
    /// the image it was answered on, the answers with their score items, the score once the
    /// teacher graded it, the student's complaint about it and the teacher's reply. A sheet handed
    /// out in this run belongs to a distribution (DistributionId).
    /// </summary>
    public class SeedAnswerSheet
    {
        public string Id { get; set; }

        public string ExamPaperId { get; set; }

        public string ClassId { get; set; }

        public string DistributionId { get; set; } = string.Empty;

        public string StudentId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string ImageId { get; set; } = string.Empty;

        public string ImageToken { get; set; } = string.Empty;

        public List<SeedAnswer> Answers { get; set; } = new List<SeedAnswer>();

        public int Score { get; set; }

        public bool IsSubmitted { get; set; }

        public bool IsMarkingEnd { get; set; }

        public bool IsDistributed { get; set; }

        public string ContentOfComplaint { get; set; } = string.Empty;

        public string TeacherReplyContent { get; set; } = string.Empty;

        public DateTime CreateTime { get; set; }
    }
}
