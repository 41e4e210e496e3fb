/*
 * Returns a remark name with its ID as a DictionaryMessage tagged AccountTags.GetRemarkInfoResult,
 * storing the two values under AccountTags.RemarkName and AccountTags.RemarkId.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class GetRemarkInfoResult : DictionaryMessage
    {
        /// <summary>
        /// This property is publicly settable, but a change after construction leaves the element
        /// already written unchanged, so the message keeps the constructor's value.
        /// </summary>
        public string RemarkName { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// 通过Id和RemarkName初始化GetRemarkInfoResult对象
        /// </summary>
        /// <param name="id"></param>
        /// <param name="remarkName"></param>
        public GetRemarkInfoResult(string id, string remarkName)
            : base(AccountTags.GetRemarkInfoResult)
        {
            Id = id;
            RemarkName = remarkName;
            AddMessage(AccountTags.RemarkName, new StringElement(RemarkName));
            // The ID uses AccountTags.RemarkId, the same key that UpdateRemarkInfoRequest uses for
            // its ID.
            AddMessage(AccountTags.RemarkId, new StringElement(Id));
        }

        /// <summary>
        /// 通过通用message初始化GetRemarkInfoResult对象
        /// </summary>
        /// <param name="message"></param>
        public GetRemarkInfoResult(Message message) : base(message)
        {
            RemarkName=this.GetElement<StringElement>(AccountTags.RemarkName).Value;
            Id = this.GetElement<StringElement>(AccountTags.RemarkId).Value;
        }

        /// <summary>
        /// 转换通用的Message为自身类型
        /// </summary>
        /// <param name="message"> </param>
        /// <returns> </returns>
        public new static GetRemarkInfoResult Convert(Message message)
        {
            // Any other tag yields null.
            if (message.Tag != AccountTags.GetRemarkInfoResult)
                return null;
            return new GetRemarkInfoResult(message);
        }
    }
}
