/*
 * Asks to delete a self-built course by its id. The string constructor writes the id under
 * TrainingTags.CourseId, and Convert rebuilds the request from a received Message with this tag by
 * reading the id back.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;
    using Alsaren.miviVel.Protocol.Infrastructures;

    /// <summary>
    /// 删除已自建课程
    /// </summary>
    internal class DeleteAppliedCoursesRequest : ClientRequestMessage
    {
        /// <summary>
        /// 课程ID
        /// </summary>
        public string CourseId { get; }

        public DeleteAppliedCoursesRequest(string courseId)
            : base(TrainingTags.DeleteAppliedCoursesRequest)
        {
            CourseId = courseId;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }

        DeleteAppliedCoursesRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }

        public new static DeleteAppliedCoursesRequest Convert(Message message)
        {
            // Returns null when the tag belongs to another message type, which leaves the caller
            // to test the result.
            if (message.Tag != TrainingTags.DeleteAppliedCoursesRequest)
                return null;

            return new DeleteAppliedCoursesRequest(message);
        }
    }
}
