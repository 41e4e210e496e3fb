/*
 * Asks for one page of a student's courses that have not started, sending the student id, page
 * index and page size as tagged elements. The private Message constructor reads the three back by
 * the same tags, and Convert returns null for any other tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 获取学生未开始的课程
    /// </summary>
    internal class FindNotStartedCoursesRequest : DictionaryMessage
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

        public FindNotStartedCoursesRequest(string studentId, int pageIndex, int pageSize)
            : base(TrainingTags.FindNotStartedCoursesRequest)
        {
            // Each property is assigned just before its element is added, so both always carry the
            // same value. Page numbers are not checked, so zero or negative values are sent
            // unchanged.
            StudentId = studentId;
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            PageIndex = pageIndex;
            AddMessage(TrainingTags.PageIndex, new IntegerElement(PageIndex));
            PageSize = pageSize;
            AddMessage(TrainingTags.PageSize, new IntegerElement(PageSize));
        }

        FindNotStartedCoursesRequest(Message message)
            : base(message)
        {
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            PageIndex = GetElement<IntegerElement>(TrainingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TrainingTags.PageSize).Value;
        }

        public new static FindNotStartedCoursesRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindNotStartedCoursesRequest)
                return null;
            return new FindNotStartedCoursesRequest(message);
        }
    }
}
