/*
 * Returns a list of courses. The constructor adds each CourseMessage to a ListElement under
 * TrainingTags.Courses, and both constructors fill Courses by passing each list entry through
 * CourseMessage.Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;
    using System.Collections.Generic;
    using System.Linq;


    /// <summary>
    /// 获取所有课程成功
    /// </summary>
    internal class GetCoursesSuccess : DictionaryMessage
    {
        /// <summary>
        /// 课程
        /// </summary>
        public IReadOnlyList<CourseMessage> Courses { get; }

        public GetCoursesSuccess(IEnumerable<CourseMessage> courses)
            : base(TrainingTags.GetCoursesSuccess)
        {
            ListElement listElement = new ListElement();
            foreach (CourseMessage course in courses)
            {
                listElement.AddMessage(course);
            }
            // Courses is built from the list element's entries through CourseMessage.Convert, the
            // same path a received message takes, rather than from the given sequence. A null
            // sequence makes the foreach above throw NullReferenceException.
            Courses = new List<CourseMessage>(listElement.Value.ToList().Select(CourseMessage.Convert));
            AddMessage(TrainingTags.Courses, listElement);
        }

        public GetCoursesSuccess(Message message)
            : base(message)
        {
            Courses = new List<CourseMessage>(GetElement<ListElement>(TrainingTags.Courses).Value.ToList().Select(CourseMessage.Convert));
        }

        public new static GetCoursesSuccess Convert(Message message)
        {
            if (message.Tag != TrainingTags.GetCoursesSuccess)
                return null;
            return new GetCoursesSuccess(message);
        }
    }
}
