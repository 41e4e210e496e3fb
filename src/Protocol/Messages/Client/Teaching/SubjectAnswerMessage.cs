/*
 * Pairs a question id with a target answering time for one answered question. The constructor
 * writes them as a string element under SubjectId and an integer element under TargetTime. Convert
 * accepts only the SubjectAnswerMessage tag and calls the private constructor, which reads both
 * keys back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 作答题目
    /// </summary>
    public class SubjectAnswerMessage : DictionaryMessage
    {
        /// <summary>
        /// 题目的Id
        /// </summary>
        public string SubjectId { get; set; }
        /// <summary>
        /// 目标答题时间
        /// </summary>
        public int TargetTime { get; set; }

        /// <summary>
        /// 作答题目
        /// </summary>
        /// <param name="subjectId"></param>
        /// <param name="targetTime"></param>
        public SubjectAnswerMessage(string subjectId, int targetTime) : base(TeachingTags.SubjectAnswerMessage)
        {
            SubjectId = subjectId;
            TargetTime = targetTime;
            AddMessage(TeachingTags.SubjectId, new StringElement(SubjectId));
            // TargetTime is sent as a bare integer with no unit attached here, so sender and
            // receiver must agree on the unit.
            AddMessage(TeachingTags.TargetTime, new IntegerElement(TargetTime));
        }

        #region 反向转换支持.

        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private SubjectAnswerMessage(Message message) : base(message)
        {
            SubjectId = GetElement<StringElement>(TeachingTags.SubjectId).Value;
            TargetTime = GetElement<IntegerElement>(TeachingTags.TargetTime).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static SubjectAnswerMessage Convert(Message message)
        {
            // A message with another tag returns null rather than throwing.
            if (message.Tag != TeachingTags.SubjectAnswerMessage)
            {
                return null;
            }
            return new SubjectAnswerMessage(message);
        }
        #endregion
    }
}
