namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Outcome of creating a course: the new course's id and conversation with Success.
    /// </summary>
    public class ApplyCourseResult
    {
        public string Id { get; }

        public string ChatTableId { get; }

        public CourseResult Result { get; }

        public ApplyCourseResult(string id, string conversationId, CourseResult result)
        {
            Id = id;
            ChatTableId = conversationId;
            Result = result;
        }
    }
}
