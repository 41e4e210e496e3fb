/*
 * Encodes and decodes a course start request. It holds a course id, a teacher id and a
 * ChannelDescription value kept in the CourseLiveMode property. The ids travel as string elements
 * and the mode as an integer. The value constructor writes all three, and the private constructor
 * reads them back for Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StartCourseRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public string TeacherId { get; }
        public ChannelDescription CourseLiveMode { get; }
        public StartCourseRequest(string courseId, string teacherId, ChannelDescription courseLiveMode) : base(TrainingTags.StartCourseRequest)
        {
            CourseId = courseId;
            TeacherId = teacherId;
            CourseLiveMode = courseLiveMode;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));   
            AddMessage(TrainingTags.TeacherId, new StringElement(TeacherId));
            // The mode is sent as its int under the ChannelDescription tag, and decoding casts
            // that int back. Both sides must share the enum's numbering.
            AddMessage(TrainingTags.ChannelDescription, new IntegerElement((int)CourseLiveMode));


        }

        StartCourseRequest(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            TeacherId = GetElement<StringElement>(TrainingTags.TeacherId).Value;
            CourseLiveMode = (ChannelDescription)GetElement<IntegerElement>(TrainingTags.ChannelDescription).Value;
        }

        /// <summary>
        /// A null result means the tag was not StartCourseRequest.
        /// </summary>
        public static StartCourseRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.StartCourseRequest)
                return null;
            return new StartCourseRequest(message);
        }

    }
}
