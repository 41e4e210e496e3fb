/*
 * Carries four strings for a visitor account: account ID, original session ID, dynamic ID and
 * account name. They travel in a DictionaryMessage tagged AccountTags.UpdateVisitorInfoRequest.
 * The public constructor sets each property and writes it under its own key. The private Message
 * constructor reads the same four keys, and Convert calls it only after the tag matches.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 更新游客包含的信息
    /// </summary>
    internal class UpdateVisitorInfoRequest : DictionaryMessage
    {
        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; }
        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; }

        /// <summary>
        /// 原始会话ID
        /// </summary>
        public string SessionId { get; }

        /// <summary>
        /// 动态ID
        /// </summary>
        public string DynamicId { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="sessionId"></param>
        /// <param name="dynamicId"></param>
        public UpdateVisitorInfoRequest(string accountId, string sessionId, string dynamicId, string accountName)
            : base(AccountTags.UpdateVisitorInfoRequest)
        {
            // The parameters come in the order account ID, session ID, dynamic ID and then name,
            // which differs from the property declaration order. Callers passing positional
            // arguments must follow the signature.
            AccountId = accountId;
            SessionId = sessionId;
            DynamicId = dynamicId;
            AccountName = accountName;
            AddMessage(AccountTags.AccountId, new StringElement(AccountId));
            AddMessage(AccountTags.SessionId, new StringElement(SessionId));
            AddMessage(AccountTags.DynamicId, new StringElement(DynamicId));
            // The account name goes under AccountTags.Name, not under a key named after the
            // property.
            AddMessage(AccountTags.Name, new StringElement(AccountName));
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="message"></param>
        private UpdateVisitorInfoRequest(Message message)
            : base(message)
        {
            AccountId = this.GetElement<StringElement>(AccountTags.AccountId).Value;
            SessionId = this.GetElement<StringElement>(AccountTags.SessionId).Value;
            DynamicId = this.GetElement<StringElement>(AccountTags.DynamicId).Value;
            // Read from AccountTags.Name to match the write in the other constructor.
            AccountName = this.GetElement<StringElement>(AccountTags.Name).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static UpdateVisitorInfoRequest Convert(Message message)
        {
            return message.Tag == AccountTags.UpdateVisitorInfoRequest ? new UpdateVisitorInfoRequest(message) : null;
        }
    }
}
