/*
 * Asks to finish a course by its id, sending the id under TrainingTags.CourseId. The public
 * Message constructor, or Convert, reads the id back, and Convert yields null when the tag
 * differs.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    internal class FinishCourseRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public FinishCourseRequest(string courseId)
            : base(TrainingTags.FinishCourseRequest)
        {
            CourseId = courseId;
            // The id is stored and sent as given, without validation.
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }

        public FinishCourseRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }

        public new static FinishCourseRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FinishCourseRequest)
                return null;
            return new FinishCourseRequest(message);
        }
    }
}
