/*
 * Asks for a teaching terminal data record to be revoked by its id. The id constructor writes the
 * id as a string element under the Id key. Convert accepts only the
 * RevokeTeachingTerminalDataRequest tag and passes the message to the public message constructor,
 * which reads that key back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 撤销教学客户端终端数据请求
    /// </summary>
    public class RevokeTeachingTerminalDataRequest : ClientRequestMessage
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 撤销教学客户端终端数据请求
        /// </summary>
        /// <param name="id">Id</param>
        public RevokeTeachingTerminalDataRequest(string id) : base(TeachingTags.RevokeTeachingTerminalDataRequest)
        {
            Id = id;
            AddMessage(TeachingTags.Id, new StringElement(Id));
        }

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public RevokeTeachingTerminalDataRequest(Message message) : base(message)
        {
            // Several teaching messages use the same Id key, so only the tag, not the key, tells
            // this request apart from them.
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static RevokeTeachingTerminalDataRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.RevokeTeachingTerminalDataRequest)
            {
                return null;
            }
            return new RevokeTeachingTerminalDataRequest(message);
        }
        #endregion 
    }
}
