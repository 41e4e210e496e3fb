/*
 * Asks for the channels of a course by sending the course id and an IsTeacher flag. The bool
 * travels as a BoolElement and is read back by the same tag in the private Message constructor,
 * which only Convert calls after checking the tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    internal class FindCourseChannelsRequest : DictionaryMessage
    {
        public string CourseId { get; }
        public bool IsTeacher { get; }

        public FindCourseChannelsRequest(string courseId, bool isTeacher)
            : base(TrainingTags.FindCourseChannelsRequest)
        {
            CourseId = courseId;
            IsTeacher = isTeacher;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.IsTeacher, new BoolElement(IsTeacher));
        }

        FindCourseChannelsRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            IsTeacher = GetElement<BoolElement>(TrainingTags.IsTeacher).Value;
        }

        public new static FindCourseChannelsRequest Convert(Message message)
        {
            // Any other tag gives null rather than an exception.
            if (message.Tag != TrainingTags.FindCourseChannelsRequest)
                return null;

            return new FindCourseChannelsRequest(message);
        }
    }
}
