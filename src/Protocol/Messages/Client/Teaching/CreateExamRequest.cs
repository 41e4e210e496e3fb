/*
 * Wraps a new exam paper's name, creator, exercise flag and subject list as a tagged client
 * request that works in both directions. One constructor builds the outgoing message by adding
 * each value under its tag. The other reads those same tags back from a received Message. Convert
 * checks the tag first and returns null for any other message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

#pragma warning disable 1591

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class CreateExamRequest:ClientRequestMessage
    {
        public string Name { get; }
        public string CreatorId { get; }
        public bool IsExercises { get; }

        public List<ExamSubjectMessage> ExamSubjects { get; set; }

        public CreateExamRequest(string name, string creatorId, bool isExercises, List<ExamSubjectMessage> examSubjects) : base(TeachingTags.CreateExamPaperRequest)
        {
            Name = name;
            CreatorId = creatorId;
            IsExercises = isExercises;
            ExamSubjects = examSubjects;
            // Subjects are packed into one list element in their given order, and a null
            // examSubjects list throws here before any tag is added.
            var listElement = new ListElement();
            foreach (var subject in ExamSubjects)
            {
                listElement.AddMessage(subject);
            }

            AddMessage(TeachingTags.Name, new StringElement(Name));
            AddMessage(TeachingTags.CreatorId, new StringElement(CreatorId));
            AddMessage(TeachingTags.IsExercises, new BoolElement(IsExercises));
            AddMessage(TeachingTags.ExamSubjects, listElement);
        }

        public CreateExamRequest(Message message):base(message)
        {
            Name = GetElement<StringElement>(TeachingTags.Name).Value;
            CreatorId = GetElement<StringElement>(TeachingTags.CreatorId).Value;
            IsExercises = GetElement<BoolElement>(TeachingTags.IsExercises).Value;
            // Each list entry is rebuilt through ExamSubjectMessage.Convert in list order.
            ExamSubjects = GetElement<ListElement>(TeachingTags.ExamSubjects).Value.Select(ExamSubjectMessage.Convert).ToList();
        }

        /// <summary>
        /// A different tag gives null rather than an exception, so callers can try this against any
        /// received message.
        /// </summary>
        public static CreateExamRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.CreateExamPaperRequest)
                return null;

            return new CreateExamRequest(message);
        }
    }
}
