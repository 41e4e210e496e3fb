/*
 * Encodes a sign-up request that pairs a course id with a student id, and decodes it from a
 * Message tagged SignUpCourseRequest.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class SignUpCourseRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public string StudentId { get; }


        public SignUpCourseRequest(string courseId, string studentId):base(TrainingTags.SignUpCourseRequest)
        {
            CourseId = courseId;
            StudentId = studentId;


            // The elements are built from the parameters, which hold the same values just stored
            // in the properties.
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.StudentId, new StringElement(studentId));

        }
        SignUpCourseRequest(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;

        }
        /// <summary>
        /// Any other tag yields null instead of a partly read object.
        /// </summary>
        public static SignUpCourseRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.SignUpCourseRequest)
                return null;
            return new SignUpCourseRequest(message);
        }

    }
}
