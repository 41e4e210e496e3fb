/*
 * Carries one dynamic ID as a ClientRequestMessage tagged AccountTags.RemoveVisitorInfoRequest.
 * The public constructor writes the ID under AccountTags.DynamicId, and Convert rebuilds the
 * request from a received Message through the private constructor.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 更新游客信息失效时间，到可清除状态
    /// </summary>
    internal class RemoveVisitorInfoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 动态ID
        /// </summary>
        public string DynamicId { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="dynamicId"></param>
        public RemoveVisitorInfoRequest(string dynamicId)
            : base(AccountTags.RemoveVisitorInfoRequest)
        {
            DynamicId = dynamicId;
            // UpdateRemoveSessionTimeRequest and UpdateVisitorInfoRequest use the same
            // AccountTags.DynamicId key, so only the message tag tells these requests apart.
            AddMessage(AccountTags.DynamicId, new StringElement(DynamicId));
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="message"></param>
        private RemoveVisitorInfoRequest(Message message)
            : base(message)
        {
            DynamicId = this.GetElement<StringElement>(AccountTags.DynamicId).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static RemoveVisitorInfoRequest Convert(Message message)
        {
            // A tag mismatch gives null.
            return message.Tag == AccountTags.RemoveVisitorInfoRequest ? new RemoveVisitorInfoRequest(message) : null;
        }
    }
}
