/*
 * Builds and reads the request that asks for the owners of a course. It sends only the course id,
 * under CourseId.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class FindCourseOwnersRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public FindCourseOwnersRequest(string courseId)
            : base(AdminTags.FindCourseOwnersRequest)
        {
            CourseId = courseId;
            AddMessage(AdminTags.CourseId, new StringElement(courseId));
        }

        FindCourseOwnersRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
        }

        public static FindCourseOwnersRequest Convert(Message message)
        {
            // Only messages tagged FindCourseOwnersRequest are decoded; any other tag returns
            // null.
            return message.Tag == AdminTags.FindCourseOwnersRequest
                ? new FindCourseOwnersRequest(message)
                : null;
        }
    }
}
