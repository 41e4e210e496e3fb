/*
 * Same layout as GetAccountDetailInfoRequest, one account id string under AccountTags.AccountId,
 * but tagged GetAccountDetailInfo2, so receivers tell the two apart only by tag. Convert matches
 * GetAccountDetailInfo2 alone and returns null otherwise, and the protected constructor reads the
 * id back.
 */
using System;

using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 获取用户详细信息
    /// </summary>
    internal class GetAccountDetailInfoRequest2 : ClientRequestMessage
    {
        /// <summary>
        /// 登录账户
        /// </summary>
        public string AccountId { get; }

        public GetAccountDetailInfoRequest2(string userId) : base(AccountTags.GetAccountDetailInfo2)
        {
            AccountId = userId;

            AddMessage(AccountTags.AccountId, new StringElement(userId));
        }

        protected GetAccountDetailInfoRequest2(Message message):base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static GetAccountDetailInfoRequest2 Convert(Message message)
        {
            if (message.Tag == AccountTags.GetAccountDetailInfo2)
            {
                return new GetAccountDetailInfoRequest2(message);
            }

            return null;
        }
    }
}
