/*
 * Asks for a score item's score to be sent, identified only by its id under the Id key. The id
 * constructor writes that string element. Convert checks for the SendScoreRequest tag, and the
 * public message constructor reads the key back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 发送分数
    /// </summary>
    public class SendScoreRequest : ClientRequestMessage
    {
        /// <summary>
        /// 分数项Id
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 发送分数
        /// </summary>
        /// <param name="id">分数项Id</param>
        public SendScoreRequest(string id) : base(TeachingTags.SendScoreRequest)
        {
            Id = id;
            AddMessage(TeachingTags.Id, new StringElement(Id));
        }

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public SendScoreRequest(Message message) : base(message)
        {
            // Because this constructor is public, calling it directly bypasses Convert's tag
            // check.
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static SendScoreRequest Convert(Message message)
        {
            // Any other tag gives null.
            if (message.Tag != TeachingTags.SendScoreRequest)
            {
                return null;
            }
            return new SendScoreRequest(message);
        }
        #endregion 
    }
}
