/*
 * Returns the student members of a course as a list of StudentMessage. The constructor copies the
 * given sequence once with ToList and adds each student to a ListElement under
 * TrainingTags.Students. The Message constructor maps each list entry back through
 * StudentMessage.Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using System.Collections.Generic;
    using System.Linq;
    using Alsaren.IUS.Common.Transfer;

    internal class FindCourseMembersByTeacherResult : DictionaryMessage
    {
        /// <summary>
        /// 学生成员
        /// </summary>
        public IReadOnlyList<StudentMessage> Students { get; }

        /// <param name="students">学生成员</param>
        public FindCourseMembersByTeacherResult(IEnumerable<StudentMessage> students)
            : base(TrainingTags.FindCourseMembersByTeacherResult)
        {
            // ToList takes a snapshot, so later changes to the caller's sequence do not alter
            // Students. A null sequence throws ArgumentNullException here.
            Students = students.ToList();
            ListElement listElement = new ListElement();
            foreach (var student in Students)
            {
                listElement.AddMessage(student);
            }
            AddMessage(TrainingTags.Students, listElement);
        }

        public FindCourseMembersByTeacherResult(Message message)
            : base(message)
        {
            Students = GetElement<ListElement>(TrainingTags.Students).Value.Select(StudentMessage.Convert).ToList();
        }

        public new static FindCourseMembersByTeacherResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCourseMembersByTeacherResult)
                return null;
            return new FindCourseMembersByTeacherResult(message);
        }
    }
}
