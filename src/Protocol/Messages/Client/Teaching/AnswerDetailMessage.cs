/*
 * Packs a course node's id, name, target time and score items into a tagged dictionary message,
 * and unpacks them again. The public constructor keeps each value in a property and also writes it
 * under its own TeachingTags key. The score items are nested together in one list. The private
 * constructor reads those same keys back, so both constructors must use the same tags and element
 * types. Convert is the only way to reach the private constructor from outside, and it checks the
 * message tag first.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 答题详情
    /// </summary>
    public class AnswerDetailMessage : DictionaryMessage
    {
        /// <summary>
        /// 课程节点Id
        /// </summary>
        public string SubjectId { get; set; }

        /// <summary>
        /// 课程节点名称
        /// </summary>
        public string SubjectName { get; set; }

        /// <summary>
        /// 目标时间
        /// </summary>
        public int TargetTime { get; set; }

        /// <summary>
        /// 表格评分项明细
        /// </summary>
        public List<ScoreItemMessage> ScoreItems { get; set; }

        /// <summary>
        /// 答题详情。构造函数
        /// </summary>
        /// <param name="subjectId">课程节点Id</param>
        /// <param name="subjectName">课程节点名称</param>
        /// <param name="targetTime">目标时间</param>
        /// <param name="scoreItems">表格评分项明细</param>
        public AnswerDetailMessage(string subjectId, string subjectName, int targetTime, List<ScoreItemMessage> scoreItems) : base(TeachingTags.AnswerDetailMessage)
        {
            this.SubjectId = subjectId;
            this.SubjectName = subjectName;
            this.TargetTime = targetTime;
            this.ScoreItems = scoreItems;
            // Each value is written under its own tag with a fixed element type. The reading
            // constructor asks for StringElement and IntegerElement under these same tags, so
            // changing one side alone breaks the round trip.
            this.AddMessage(TeachingTags.SubjectId, new StringElement(SubjectId));
            this.AddMessage(TeachingTags.SubjectName, new StringElement(SubjectName));
            this.AddMessage(TeachingTags.TargetTime, new IntegerElement(TargetTime));

            // Score items are added in list order and come back in that order. An empty list still
            // produces an empty list element. A null scoreItems throws in the foreach.
            var scoreList = new ListElement();
            foreach (var scoreItem in scoreItems)
            {
                scoreList.AddMessage(scoreItem);
            }
            this.AddMessage(TeachingTags.ScoreItems, scoreList);
        }

        /// <summary>
        /// 答题详情。构造函数
        /// </summary>
        /// <param name="message">消息</param>
        private AnswerDetailMessage(Message message) : base(message)
        {
            this.SubjectId = this.GetElement<StringElement>(TeachingTags.SubjectId).Value;
            this.SubjectName = this.GetElement<StringElement>(TeachingTags.SubjectName).Value;
            this.TargetTime = this.GetElement<IntegerElement>(TeachingTags.TargetTime).Value;
            // Each list entry goes through ScoreItemMessage.Convert, and its result is kept in
            // place, so ScoreItems preserves the sent order.
            this.ScoreItems = this.GetElement<ListElement>(TeachingTags.ScoreItems).Value.Select(ScoreItemMessage.Convert).ToList();
        }

        public static AnswerDetailMessage Convert(Message message)
        {
            // Any other tag gives null instead of an exception, so callers must check the result
            // for null.
            if (message.Tag != TeachingTags.AnswerDetailMessage)
            {
                return null;
            }

            return new AnswerDetailMessage(message);
        }
    }
}
