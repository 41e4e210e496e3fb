/*
 * Asks for remark information between two users. The source and target user IDs travel as string
 * elements of a DictionaryMessage tagged AccountTags.GetRemarkInfoRequest, and the Message
 * constructor and Convert read them back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class GetRemarkInfoRequest : DictionaryMessage
    {
        /// <summary>
        /// Written under AccountTags.SourceUserId.
        /// </summary>
        public string SourceUserId { get; }

        /// <summary>
        /// Written under AccountTags.TargetUserId.
        /// </summary>
        public string TargetUserId { get; }

        /// <summary>
        /// 通过源UserId和目标UserId构造函数
        /// </summary>
        /// <param name="sourceUserId"></param>
        /// <param name="targetUserId"></param>
        public GetRemarkInfoRequest(string sourceUserId, string targetUserId)
            : base(AccountTags.GetRemarkInfoRequest)
        {
            SourceUserId = sourceUserId;
            TargetUserId = targetUserId;
            AddMessage(AccountTags.SourceUserId, new StringElement(SourceUserId));
            AddMessage(AccountTags.TargetUserId, new StringElement(TargetUserId));
        }

        /// <summary>
        /// 通过Message初始化GetRemarkInfoRequest
        /// </summary>
        /// <param name="message"></param>
        public GetRemarkInfoRequest(Message message) : base(message)
        {
            SourceUserId = this.GetElement<StringElement>(AccountTags.SourceUserId).Value;
            TargetUserId = this.GetElement<StringElement>(AccountTags.TargetUserId).Value;
        }

        /// <summary>
        /// 转化通用的Message为自身类型
        /// </summary>
        /// <param name="message"> </param>
        /// <returns> </returns>
        public new static GetRemarkInfoRequest Convert(Message message)
        {
            // A mismatched tag returns null before the Message constructor runs. That constructor
            // is also public, though, so it can be called directly without this tag check.
            if (message.Tag != AccountTags.GetRemarkInfoRequest)
                return null;
            return new GetRemarkInfoRequest(message);
        }
    }
}
