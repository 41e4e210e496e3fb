/*
 * Asks for one answer sheet to be revoked, carrying only its id under the AnswerSheetId key. The
 * id constructor writes the id as a string element. Convert checks for the
 * RevokeAnswerSheetRequest tag, and the message constructor reads the key back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 撤销试卷
    /// </summary>
    public class RevokeAnswerSheetRequest : ClientRequestMessage
    {
        /// <summary>
        /// 答题卡的Id
        /// </summary>
        public string AnswerSheetId { get; }

        /// <summary>
        /// 撤销试卷
        /// </summary>
        /// <param name="id">答题卡的Id</param>
        public RevokeAnswerSheetRequest(string id) : base(TeachingTags.RevokeAnswerSheetRequest)
        {
            AnswerSheetId = id;
            AddMessage(TeachingTags.AnswerSheetId, new StringElement(AnswerSheetId));
        }


        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public RevokeAnswerSheetRequest(Message message) : base(message)
        {
            // This constructor is public, so it can be called without Convert's tag check. It
            // expects the AnswerSheetId key to be present.
            AnswerSheetId = GetElement<StringElement>(TeachingTags.AnswerSheetId).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static RevokeAnswerSheetRequest Convert(Message message)
        {
            // Any other tag yields null.
            if (message.Tag != TeachingTags.RevokeAnswerSheetRequest)
            {
                return null;
            }
            return new RevokeAnswerSheetRequest(message);
        }
        #endregion 
    }
}
