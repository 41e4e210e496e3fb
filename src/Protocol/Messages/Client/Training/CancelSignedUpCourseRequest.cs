/*
 * Request that withdraws one student's sign-up from one course, carrying the two ids under
 * CourseId and StudentId. The public constructor writes them. For a message tagged
 * CancelSignedUpCourseRequest, Convert reads them back through the private constructor, and it
 * gives null for every other tag, so both sides must agree on these two tags.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// Takes a student's sign-up for a course back.
    /// </summary>
    class CancelSignedUpCourseRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public string StudentId { get; }

        public CancelSignedUpCourseRequest(string courseId, string studentId) : base(TrainingTags.CancelSignedUpCourseRequest)
        {
            CourseId = courseId;
            StudentId = studentId;
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.StudentId, new StringElement(studentId));
        }

        CancelSignedUpCourseRequest(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
        }

        public static CancelSignedUpCourseRequest Convert(Message message)
        {
            return message.Tag == TrainingTags.CancelSignedUpCourseRequest ? new CancelSignedUpCourseRequest(message) : null;
        }
    }
}
