/*
 * Returns a student's exam information entries to the client as a list element under the ExamInfos
 * tag, rebuilt from a received message through Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindStudentExamInfoResult : DictionaryMessage
    {
        public List<StudentExamInfoMessage> ExamInfos { get; }

        public FindStudentExamInfoResult(List<StudentExamInfoMessage> examInfos)
            : base(TeachingTags.FindStudentExamInfoResult)
        {
            // The list is stored by reference, while its entries are added to a new list element
            // only once, so later changes to the list do not reach the message.
            ExamInfos = examInfos;
            var listElement = new ListElement();
            foreach (var examInfo in ExamInfos)
            {
                listElement.AddMessage(examInfo);
            }
            AddMessage(TeachingTags.ExamInfos, listElement);
        }

        private FindStudentExamInfoResult(Message message)
            : base(message)
        {
            // Entries are rebuilt through StudentExamInfoMessage.Convert in order.
            ExamInfos = GetElement<ListElement>(TeachingTags.ExamInfos).Value.Select(StudentExamInfoMessage.Convert).ToList();
        }

        public static FindStudentExamInfoResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindStudentExamInfoResult)
                return null;

            return new FindStudentExamInfoResult(message);
        }
    }
}
