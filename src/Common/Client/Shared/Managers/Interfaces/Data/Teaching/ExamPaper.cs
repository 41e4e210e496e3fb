using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// An exam paper (or exercise) and its questions.
    /// </summary>
    public class ExamPaper
    {
        public string Id { get; set; }

        public string CreatorId { get; set; }

        public string Name { get; set; }

        public bool IsExercises { get; set; }

        public List<ExamSubject> ExamSubjects { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
