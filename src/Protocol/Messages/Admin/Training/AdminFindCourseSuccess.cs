/*
 * Answers a single-course lookup with the full course description and the teacher's id. The course
 * travels as a nested message, and the id as a string under TeacherId. The Message constructor
 * takes both back out.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminFindCourseSuccess : DictionaryMessage
    {
        public AdminCourseMessage Course { get; }
        public string TercherId { get; }

        public AdminFindCourseSuccess(AdminCourseMessage course, string teacherId)
            : base(AdminTags.AdminFindCourseResult)
        {
            Course = course;
            // The whole course message is nested as a child, so its own tag, AdminCourseMessage,
            // is what the reading side looks up.
            AddMessage(course);
            TercherId = teacherId;
            AddMessage(AdminTags.TeacherId, new StringElement(teacherId));
        }

        public AdminFindCourseSuccess(Message message)
            : base(message)
        {
            // If the nested message does not carry the AdminCourseMessage tag, Convert returns
            // null and Course is null.
            Course = AdminCourseMessage.Convert(GetMessage(AdminTags.AdminCourseMessage));
            TercherId = GetElement<StringElement>(AdminTags.TeacherId).Value;
        }

        public static AdminFindCourseSuccess Convert(Message message)
        {
            return message.Tag == AdminTags.AdminFindCourseResult
                ? new AdminFindCourseSuccess(message)
                : null;
        }
    }
}
