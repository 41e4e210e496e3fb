/*
 * Describes a whole exam paper as one tagged dictionary message: its id, name, creator, creation
 * time, exercise flag and subjects. The public constructor stores each value under its tag and
 * packs the subjects into a single list element. The private constructor reads the same tags back,
 * and it is reached only through Convert, which returns null on any other tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

#pragma warning disable 1591

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// Declared without an access modifier, so the type is internal to its assembly while the
    /// messages around it are public.
    /// </summary>
    class ExamPaperMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }
        public string CreatorId { get; }
        public bool IsExercises { get; }

        public List<ExamSubjectMessage> ExamSubjects { get; set; }

        public DateTime CreateTime { get; }

        public ExamPaperMessage(string id, string name, string creatorId, bool isExercises, List<ExamSubjectMessage> examSubjects, DateTime createTime) : base(TeachingTags.ExamPaperMessage)
        {
            Id = id;
            Name = name;
            CreatorId = creatorId;
            CreateTime = createTime;
            IsExercises = isExercises;
            ExamSubjects = examSubjects;
            // Subjects go into one list element in their given order, and a null list throws
            // before any tag is added.
            var listElement = new ListElement();
            foreach (var subject in ExamSubjects)
            {
                listElement.AddMessage(subject);
            }

            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.Name, new StringElement(Name));
            AddMessage(TeachingTags.CreatorId, new StringElement(CreatorId));
            // Tags are added in a different order than the fields are assigned, which does not
            // matter because the reading constructor fetches each value by tag.
            AddMessage(TeachingTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(TeachingTags.IsExercises, new BoolElement(IsExercises));
            AddMessage(TeachingTags.ExamSubjects, listElement);
        }

        private ExamPaperMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            Name = GetElement<StringElement>(TeachingTags.Name).Value;
            CreatorId = GetElement<StringElement>(TeachingTags.CreatorId).Value;
            CreateTime = GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
            IsExercises = GetElement<BoolElement>(TeachingTags.IsExercises).Value;
            // Subjects are rebuilt one by one through ExamSubjectMessage.Convert, keeping their
            // order.
            ExamSubjects = GetElement<ListElement>(TeachingTags.ExamSubjects).Value.Select(ExamSubjectMessage.Convert).ToList();
        }

        public static ExamPaperMessage Convert(Message message)
        {
            if (message.Tag != TeachingTags.ExamPaperMessage)
                return null;

            return new ExamPaperMessage(message);
        }
    }
}
