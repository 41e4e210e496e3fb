/*
 * Asks for the courses a teacher has applied for, one page at a time, by sending the teacher id,
 * page index and page size as tagged elements. The Message constructor reads the three back, and
 * Convert returns that object only when the tag matches.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 获取教师已申报的课程
    /// </summary>
    internal class FindAppliedCoursesRequest : DictionaryMessage
    {
        /// <summary>
        /// 老师编号
        /// </summary>
        public string TeacherId { get; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int PageIndex { get; }

        /// <summary>
        /// 每页记录数
        /// </summary>
        public int PageSize { get; }

        public FindAppliedCoursesRequest(string teacherId, int pageIndex, int pageSize)
            : base(TrainingTags.FindAppliedCoursesRequest)
        {
            // Each property is set just before its element is added, so the property and the sent
            // value are always the same. Page values go out as given, with no check for zero or
            // negative numbers.
            TeacherId = teacherId;
            AddMessage(TrainingTags.TeacherId, new StringElement(TeacherId));
            PageIndex = pageIndex;
            AddMessage(TrainingTags.PageIndex, new IntegerElement(PageIndex));
            PageSize = pageSize;
            AddMessage(TrainingTags.PageSize, new IntegerElement(PageSize));
        }

        public FindAppliedCoursesRequest(Message message)
            : base(message)
        {
            TeacherId = GetElement<StringElement>(TrainingTags.TeacherId).Value;
            PageIndex = GetElement<IntegerElement>(TrainingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TrainingTags.PageSize).Value;
        }

        public new static FindAppliedCoursesRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindAppliedCoursesRequest)
                return null;
            return new FindAppliedCoursesRequest(message);
        }
    }
}
