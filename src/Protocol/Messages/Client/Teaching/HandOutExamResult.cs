/*
 * Returns the answer sheet ids created when an exam is handed out. The constructor stores the
 * caller's list and writes each id as an AnswerSheetId string entry in one list element. The
 * private message constructor is reached through Convert after a tag check, and it rebuilds the
 * ids by casting each entry's element to StringElement.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 发放考试的结果
    /// </summary>
    public class HandOutExamResult : DictionaryMessage
    {
        /// <summary>
        /// 答题卡Id列表
        /// </summary>
        public List<string> AnswerSheetIds { get; }

        /// <summary>
        /// 发放考试的结果
        /// </summary>
        /// <param name="ids"></param>
        public HandOutExamResult(List<string> ids) : base(TeachingTags.HandOutExamResult)
        {
            // AnswerSheetIds keeps the caller's list itself. Ids added to that list later show up
            // in the property, but not in the list element built below.
            AnswerSheetIds = ids;
            var answerSheetIdsElement = new ListElement();
            foreach (var id in ids)
            {
                answerSheetIdsElement.AddMessage(TeachingTags.AnswerSheetId, new StringElement(id));
            }
            AddMessage(TeachingTags.AnswerSheetIds, answerSheetIdsElement);
        }

        private HandOutExamResult(Message message) : base(message)
        {
            AnswerSheetIds = new List<string>(GetElement<ListElement>(TeachingTags.AnswerSheetIds).Value
                .Select(x => ((StringElement)x.Element).Value)
                .ToList());
        }

        public static HandOutExamResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.HandOutExamResult)
            {
                return null;
            }
            return new HandOutExamResult(message);
        }
    }
}
