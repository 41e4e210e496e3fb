/*
 * Answers a successful course creation with the id of the new course, sent as one string element
 * under the CourseId tag and read back from the same tag by the parsing constructor or Convert.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminApplyCourseSuccess : DictionaryMessage
    {
        public string CourseId { get; }

        public AdminApplyCourseSuccess(string courseId) : base(AdminTags.AdminApplyCourseSuccess)
        {
            CourseId = courseId;
            // Writes the property rather than the parameter; both hold the same value because it
            // is assigned on the line above.
            AddMessage(AdminTags.CourseId, new StringElement(CourseId));
        }

        public AdminApplyCourseSuccess(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
        }

        public new static AdminApplyCourseSuccess Convert(Message message)
        {
            return message.Tag == AdminTags.AdminApplyCourseSuccess ? new AdminApplyCourseSuccess(message) : null;
        }
    }
}
