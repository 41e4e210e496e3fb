/*
 * Asks, on a teacher's behalf, for one page of a course's members filtered by a keyword. The four
 * values are stored as properties and sent as tagged elements. The public Message constructor, or
 * Convert after its tag check, rebuilds them from a received message.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    internal class FindCourseMembersByTeacherRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public int PageIndex { get; }
        public int PageSize { get; }
        public string KeyWord { get; }

        public FindCourseMembersByTeacherRequest(string courseId, int pageIndex, int pageSize, string keyWord)
            : base(TrainingTags.FindCourseMembersByTeacherRequest)
        {
            CourseId = courseId;
            PageIndex = pageIndex;
            PageSize = pageSize;
            KeyWord = keyWord;

            // These adds use the constructor parameters rather than the properties, which hold the
            // same values. PageSize is added before PageIndex, and the reader takes them in that
            // same order, each by its own tag.
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.PageSize, new IntegerElement(pageSize));
            AddMessage(TrainingTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(TrainingTags.KeyWord, new StringElement(keyWord));
        }

        public FindCourseMembersByTeacherRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            PageSize = GetElement<IntegerElement>(TrainingTags.PageSize).Value;
            PageIndex = GetElement<IntegerElement>(TrainingTags.PageIndex).Value;
            KeyWord = GetElement<StringElement>(TrainingTags.KeyWord).Value;
        }

        public new static FindCourseMembersByTeacherRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCourseMembersByTeacherRequest)
                return null;

            return new FindCourseMembersByTeacherRequest(message);
        }
    }
}
