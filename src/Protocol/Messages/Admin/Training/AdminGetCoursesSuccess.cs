/*
 * Returns one page of courses along with a total count. The sending constructor nests each course
 * in a ListElement under Courses, and the Message constructor rebuilds the list. TotalCount is
 * sent as a separate integer so a caller can size paging beyond the returned page.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminGetCoursesSuccess : DictionaryMessage
    {
        public IReadOnlyList<AdminCourseMessage> Courses { get; }

        public int TotalCount { get; }

        public AdminGetCoursesSuccess(IEnumerable<AdminCourseMessage> courses, int totalCount)
            : base(AdminTags.AdminGetCoursesSuccess)
        {
            var li = new ListElement();
            foreach (var course in courses)
            {
                li.AddMessage(course);
            }
            // Courses is rebuilt from the encoded list through AdminCourseMessage.Convert, not
            // taken straight from the argument. It therefore holds decoded copies, with null for
            // any entry whose tag does not match.
            Courses = new List<AdminCourseMessage>(li.Value.ToList().Select(AdminCourseMessage.Convert));
            AddMessage(AdminTags.Courses, li);
            TotalCount = totalCount;
            AddMessage(AdminTags.TotalCount, new IntegerElement(totalCount));
        }

        public AdminGetCoursesSuccess(Message message)
            : base(message)
        {
            // The same conversion as when sending, so both constructors produce Courses in the
            // same way.
            Courses = new List<AdminCourseMessage>(GetElement<ListElement>(AdminTags.Courses).Value.ToList().Select(AdminCourseMessage.Convert));
            TotalCount = GetElement<IntegerElement>(AdminTags.TotalCount).Value;
        }

        public static AdminGetCoursesSuccess Convert(Message message)
        {
            return message.Tag == AdminTags.AdminGetCoursesSuccess
                ? new AdminGetCoursesSuccess(message)
                : null;
        }
    }
}
