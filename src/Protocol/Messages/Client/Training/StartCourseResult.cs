/*
 * Encodes and decodes the result of a course start, holding just the course id as a string
 * element.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StartCourseResult : DictionaryMessage
    {
        /// <summary>
        /// The setter changes only the property. The CourseId element added in the constructor
        /// keeps the value it was built with.
        /// </summary>
        public string CourseId { get ; set; }
        public StartCourseResult(string courseId) : base(TrainingTags.StartCourseResult)
        {
            CourseId = courseId;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }

        StartCourseResult(Message message): base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }

        public static StartCourseResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.StartCourseResult)
                return null;
            return new StartCourseResult(message);
        }

    }
}
