/*
 * Sends an update to an exam under the UpdateExamRequest tag: an id, a name, an exercise flag and
 * the exam subjects as a list of nested messages. The public constructor writes the scalar values
 * and the list element. Convert checks the tag before the message constructor reads them back,
 * converting each list entry with ExamSubjectMessage.Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class UpdateExamRequest : ClientRequestMessage
    {
        public string Id { get; }

        public string Name { get; }


        public bool IsExercises { get; }


        public List<ExamSubjectMessage> ExamSubjects { get; set; }


        public UpdateExamRequest(string id, string name, List<ExamSubjectMessage> examSubjects, bool isExercises) 
            : base(TeachingTags.UpdateExamRequest)
        {
            Name = name;

            Id = id;

            IsExercises = isExercises;

            ExamSubjects = examSubjects;

            ListElement listElement = new ListElement();
            // The list element is filled once here, so reassigning ExamSubjects later does not
            // change what is encoded.
            foreach (ExamSubjectMessage examSubject in ExamSubjects)
            {
                listElement.AddMessage(examSubject);
            }

            AddMessage(TeachingTags.Name, new StringElement(Name));
            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.IsExercises, new BoolElement(IsExercises));
            AddMessage(TeachingTags.ExamSubjects, listElement);
        }

        public UpdateExamRequest(Message message)
            : base(message)
        {
            Name = GetElement<StringElement>(TeachingTags.Name).Value;

            Id = GetElement<StringElement>(TeachingTags.Id).Value;

            IsExercises = GetElement<BoolElement>(TeachingTags.IsExercises).Value;

            // Entries are converted in list order, so the decoded subjects keep the order in which
            // they were added.
            ExamSubjects = GetElement<ListElement>(TeachingTags.ExamSubjects).Value.Select(ExamSubjectMessage.Convert).ToList();

        }

        public static UpdateExamRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.UpdateExamRequest)
            {
                return null;
            }

            return new UpdateExamRequest(message);
        }


    }
}
