/*
 * Asks for one page of the courses a student has signed up for. The constructor writes the student
 * id, page index and page size as tagged elements alongside the properties. The private Message
 * constructor, reached through Convert after a tag check, reads the same three tags back.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 获取学生已选择的课程
    /// </summary>
    internal class FindSignedUpCoursesRequest : DictionaryMessage
    {
        /// <summary>
        /// 学生编号
        /// </summary>
        public string StudentId { get; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int PageIndex { get; }

        /// <summary>
        /// 每页记录数
        /// </summary>
        public int PageSize { get; }

        public FindSignedUpCoursesRequest(string studentId, int pageIndex, int pageSize)
            : base(TrainingTags.FindSignedUpCoursesRequest)
        {
            StudentId = studentId;
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            // Page index and page size pass through as plain ints with no range check, so a
            // request with index 3 and size 10 carries exactly those two numbers.
            PageIndex = pageIndex;
            AddMessage(TrainingTags.PageIndex, new IntegerElement(PageIndex));
            PageSize = pageSize;
            AddMessage(TrainingTags.PageSize, new IntegerElement(PageSize));
        }

        FindSignedUpCoursesRequest(Message message)
            : base(message)
        {
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            PageIndex = GetElement<IntegerElement>(TrainingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TrainingTags.PageSize).Value;
        }

        public new static FindSignedUpCoursesRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindSignedUpCoursesRequest)
                return null;
            return new FindSignedUpCoursesRequest(message);
        }
    }
}
