/*
 * Pairs a student id with a SpeakingState, without any course id. The state is written as an
 * integer under the StudentState tag, the same tag the other speaking-state messages use.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StudnetSpeakingStateMessage : DictionaryMessage
    {
        public string StudentId { get;  }
        public SpeakingState SpeakingState { get;  }

        public StudnetSpeakingStateMessage(string studentId, SpeakingState speakingState) : base(TrainingTags.StudnetSpeakingStateMessage)
        {
            StudentId = studentId;
            SpeakingState = speakingState;
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            // The enum is stored as its int. The decoding constructor casts it back, so both sides
            // must agree on the enum's values.
            AddMessage(TrainingTags.StudentState, new IntegerElement((int)SpeakingState));

        }
        StudnetSpeakingStateMessage(Message message):base(message)
        {
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            SpeakingState = (SpeakingState)GetElement<IntegerElement>(TrainingTags.StudentState).Value;
        }

        /// <summary>
        /// Returns null unless the tag is StudnetSpeakingStateMessage.
        /// </summary>
        public static StudnetSpeakingStateMessage Convert(Message message)
        {
            if (message.Tag != TrainingTags.StudnetSpeakingStateMessage)
                return null;
            return new StudnetSpeakingStateMessage(message);
        }
    }
}
