using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// An exam handed out to the signed-in student, with its score and complaint.
    /// </summary>
    public class ExamInfo
    {
        public string Id { get; set; }

        public string ClassName { get; set; }

        public string ExamName { get; set; }

        public string CourseName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int Score { get; set; }

        public bool IsSubmitted { get; set; }

        public bool IsDistributed { get; set; }

        public string ContentOfComplaint { get; set; }

        public string TeacherReplyContent { get; set; }
    }
}
