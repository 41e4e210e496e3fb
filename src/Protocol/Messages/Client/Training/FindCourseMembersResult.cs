/*
 * Returns a course's teacher id and its students. The teacher id goes out as a string element, and
 * the students, copied once with ToList, go out as a ListElement of StudentMessage entries. The
 * private Message constructor reads both back, converting each entry through
 * StudentMessage.Convert, and Convert guards it with a tag check.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using System.Collections.Generic;
	using System.Linq;
    using Alsaren.IUS.Common.Transfer;

    internal class FindCourseMembersResult : DictionaryMessage
    {
        /// <summary>
        /// 老师编号
        /// </summary>
        public string TeacherId { get; }

        /// <summary>
        /// 学生成员
        /// </summary>
        public IReadOnlyList<StudentMessage> Students { get; }

        /// <param name="teacherId">老师编号</param>
        /// <param name="students">学生成员</param>
        public FindCourseMembersResult(string teacherId, IEnumerable<StudentMessage> students)
            : base(TrainingTags.FindCourseMembersResult)
        {
            TeacherId = teacherId;
            AddMessage(TrainingTags.TeacherId, new StringElement(TeacherId));

            // Students is built from the copied list and the loop walks that copy, so the stored
            // property and the sent list hold the same students in the same order. An empty
            // sequence still adds an empty list element.
            Students = students.ToList();
            ListElement listElement = new ListElement();
            foreach (var student in Students)
            {
                listElement.AddMessage(student);
            }
            AddMessage(TrainingTags.Students, listElement);
        }

        private FindCourseMembersResult(Message message)
            : base(message)
        {
            TeacherId = GetElement<StringElement>(TrainingTags.TeacherId).Value;

            Students = GetElement<ListElement>(TrainingTags.Students).Value.Select(StudentMessage.Convert).ToList();
        }

        public new static FindCourseMembersResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCourseMembersResult)
                return null;
            return new FindCourseMembersResult(message);
        }
    }
}
