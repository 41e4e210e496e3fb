using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// The answer to one question: the frame chosen (TargetTime) and its scoring items.
    /// </summary>
    public class AnswerDetail
    {
        public string SubjectId { get; set; }

        public string SubjectName { get; set; }

        public int TargetTime { get; set; }

        public List<ScoreItem> ScroeItems { get; set; }
    }
}
