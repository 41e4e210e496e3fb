/*
 * Asks for the members of one course by its id, which is written under TrainingTags.CourseId. The
 * private Message constructor reads the id back and is reached only through Convert, which returns
 * null when the tag does not match.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    internal class FindCourseMembersRequest : DictionaryMessage
    {
        public string CourseId { get; }

        public FindCourseMembersRequest(string courseId)
            : base(TrainingTags.FindCourseMembersRequest)
        {
            CourseId = courseId;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }

        private FindCourseMembersRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }

        public new static FindCourseMembersRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCourseMembersRequest)
                return null;

            return new FindCourseMembersRequest(message);
        }
    }
}
