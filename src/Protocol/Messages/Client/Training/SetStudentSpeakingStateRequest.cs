/*
 * Encodes and decodes a request that applies one SpeakingState to a list of students in a course.
 * It also carries the operator id and an all-no-speaking flag. The ids and flag travel as string
 * and bool elements. The state is sent as its integer value under the StudentState tag. The
 * student ids go into a nested ListElement under the StudentIds tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class SetStudentSpeakingStateRequest : DictionaryMessage
    {
        public string CourseId { get; }
        public string OperatorId { get; }
        public IEnumerable<string> StudentIds { get; }
        public SpeakingState SpeakingState { get; }
        public bool IsAllNoSpeaking { get; }
        public SetStudentSpeakingStateRequest(string courseId, string operatorId, IEnumerable<string>studentIds, SpeakingState speakingState,bool isAllNospeaking)
            :base(TrainingTags.SetStudentSpeakingStateRequest)
        {

            CourseId = courseId;
            OperatorId = operatorId;
            SpeakingState = speakingState;
            StudentIds = studentIds;
            IsAllNoSpeaking = isAllNospeaking;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.OperatorId, new StringElement(OperatorId));
            // The enum goes out as its int, and decoding casts it back. A number with no matching
            // SpeakingState member still casts without error.
            AddMessage(TrainingTags.StudentState, new IntegerElement((int)SpeakingState));
            AddMessage(TrainingTags.IsAllNoSpeaking, new BoolElement(IsAllNoSpeaking));
            // Each id becomes its own entry under the StudentId tag, in input order. For ids "a"
            // and "b" the list holds two StudentId string elements.
            ListElement elements = new ListElement();
            // A null StudentIds makes this foreach throw NullReferenceException. An empty sequence
            // yields an empty list element.
            foreach(var id in StudentIds)
            {
                elements.AddMessage(TrainingTags.StudentId, new StringElement(id));
            }
            AddMessage(TrainingTags.StudentIds, elements);


        }

        public SetStudentSpeakingStateRequest(Message message ): base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            OperatorId = GetElement<StringElement>(TrainingTags.OperatorId).Value;
            SpeakingState = (SpeakingState)GetElement<IntegerElement>(TrainingTags.StudentState).Value;
            IsAllNoSpeaking = GetElement<BoolElement>(TrainingTags.IsAllNoSpeaking).Value;
            // Each list entry's Element is cast to StringElement, so an entry of another element
            // type throws InvalidCastException. ToArray copies the ids once, so reading StudentIds
            // later does not re-run the query.
            StudentIds = GetElement<ListElement>(TrainingTags.StudentIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static SetStudentSpeakingStateRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.SetStudentSpeakingStateRequest)
                return null;
            return new SetStudentSpeakingStateRequest(message);
        }

    }
}
