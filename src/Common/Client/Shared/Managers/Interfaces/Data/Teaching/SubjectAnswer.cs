namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// A student's answer to one question: the frame chosen.
    /// </summary>
    public class SubjectAnswer
    {
        public string SubjectId { get; }

        public int TargetTime { get; }

        public SubjectAnswer(string subjectId, int targetTime)
        {
            SubjectId = subjectId;
            TargetTime = targetTime;
        }
    }
}
