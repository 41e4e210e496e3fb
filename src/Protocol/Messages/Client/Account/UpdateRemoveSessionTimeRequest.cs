/*
 * Carries one dynamic ID tagged AccountTags.UpdateRemoveSessionTimeRequest. It has the same shape
 * as RemoveVisitorInfoRequest but derives from DictionaryMessage instead of ClientRequestMessage.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 更新游客信息失效时间，到可清除状态
    /// </summary>
    internal class UpdateRemoveSessionTimeRequest : DictionaryMessage
    {
        /// <summary>
        /// 动态ID
        /// </summary>
        public string DynamicId { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="dynamicId"></param>
        public UpdateRemoveSessionTimeRequest(string dynamicId)
            : base(AccountTags.UpdateRemoveSessionTimeRequest)
        {
            DynamicId = dynamicId;
            // The ID is the only payload element, and readers find it under AccountTags.DynamicId.
            AddMessage(AccountTags.DynamicId, new StringElement(DynamicId));
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="message"></param>
        private UpdateRemoveSessionTimeRequest(Message message)
            : base(message)
        {
            // Reached only through Convert, which has already checked the tag.
            DynamicId = this.GetElement<StringElement>(AccountTags.DynamicId).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static UpdateRemoveSessionTimeRequest Convert(Message message)
        {
            // Other tags give null, and a null message throws on the Tag read.
            return message.Tag == AccountTags.UpdateRemoveSessionTimeRequest ? new UpdateRemoveSessionTimeRequest(message) : null;
        }
    }
}
