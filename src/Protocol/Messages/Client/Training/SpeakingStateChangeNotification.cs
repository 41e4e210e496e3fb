/*
 * Carries one student's new SpeakingState within a course. The course and student ids are encoded
 * as string elements, and the state as an integer under the StudentState tag. The value
 * constructor writes the three elements, and the private constructor reads them back for Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class SpeakingStateChangeNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public string StudentId { get; }
        public SpeakingState SpeakingState { get;}

        public SpeakingStateChangeNotification(string courseId, string studentId, SpeakingState speakingState):base(TrainingTags.SpeakingStateChangeNotification)
        {
            CourseId = courseId;
            StudentId = studentId;
            SpeakingState = speakingState;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            AddMessage(TrainingTags.StudentState, new IntegerElement((int)SpeakingState));
        }

        SpeakingStateChangeNotification(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            // The stored integer is cast straight to SpeakingState. A value outside the enum's
            // members still produces a SpeakingState without error.
            SpeakingState = (SpeakingState)GetElement<IntegerElement>(TrainingTags.StudentState).Value;
        }

        /// <summary>
        /// Returns null for any tag other than SpeakingStateChangeNotification.
        /// </summary>
        public static SpeakingStateChangeNotification Convert(Message message)
        {
            if (message.Tag != TrainingTags.SpeakingStateChangeNotification)
                return null;
            return new SpeakingStateChangeNotification(message);
        }


    }
}
