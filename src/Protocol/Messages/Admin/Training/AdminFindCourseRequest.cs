/*
 * Builds and reads the request for a single course by its id. The id is sent as a StringElement
 * under CourseId, in a message tagged AdminFindCourse.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminFindCourseRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public AdminFindCourseRequest(string courseId)
            : base(AdminTags.AdminFindCourse)
        {
            CourseId = courseId;
            AddMessage(AdminTags.CourseId, new StringElement(courseId));
        }

        AdminFindCourseRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
        }

        public static AdminFindCourseRequest Convert(Message message)
        {
            // The tag checked is AdminFindCourse, the same one the sending constructor uses; any
            // other tag returns null.
            return message.Tag == AdminTags.AdminFindCourse
                ? new AdminFindCourseRequest(message)
                : null;
        }
    }
}
