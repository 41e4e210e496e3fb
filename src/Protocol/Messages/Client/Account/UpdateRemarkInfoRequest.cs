/*
 * Sends a contact ID with a new remark name as a DictionaryMessage tagged
 * AccountTags.UpdateRemarkInfoRequest. Both values use the same RemarkId and RemarkName keys as
 * GetRemarkInfoResult. The private Message constructor reads them back, and Convert is its only
 * caller.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class UpdateRemarkInfoRequest : DictionaryMessage
    {
        /// <summary>
        /// Written under AccountTags.RemarkId, not under a user-ID key.
        /// </summary>
        public string Id { get; }

        public string RemarkName { get; }

        /// <summary>
        /// 通过id和备注更新联系人备注
        /// </summary>
        /// <param name="id"></param>
        /// <param name="remarkName"></param>
        public UpdateRemarkInfoRequest(string id, string remarkName)
            : base(AccountTags.UpdateRemarkInfoRequest)
        {
            Id = id;
            RemarkName = remarkName;
            AddMessage(AccountTags.RemarkId, new StringElement(Id));
            AddMessage(AccountTags.RemarkName, new StringElement(RemarkName));
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="message"></param>
        private UpdateRemarkInfoRequest(Message message)
            : base(message)
        {
            Id = this.GetElement<StringElement>(AccountTags.RemarkId).Value;
            RemarkName = this.GetElement<StringElement>(AccountTags.RemarkName).Value;
        }

        /// <summary>
        /// 转化为自身类型
        /// </summary>
        /// <param name="message"> </param>
        /// <returns> </returns>
        public new static UpdateRemarkInfoRequest Convert(Message message)
        {
            // Returns null for any other tag, so callers get either a request read through the
            // private constructor or null.
            if (message.Tag != AccountTags.UpdateRemarkInfoRequest)
                return null;
            return new UpdateRemarkInfoRequest(message);
        }
    }
}
