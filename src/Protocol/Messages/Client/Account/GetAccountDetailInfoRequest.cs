/*
 * Requests a user's detailed information: the account id goes out as a string under
 * AccountTags.AccountId, with message tag GetAccountDetailInfo. Convert rebuilds the request only
 * when a received Message carries that tag and returns null otherwise. The protected constructor
 * lets subclasses parse the same layout.
 */
using System;

using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 获取用户详细信息
    /// </summary>
    internal class GetAccountDetailInfoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 登录账户
        /// </summary>
        public string AccountId { get; }

        public GetAccountDetailInfoRequest(string userId) : base(AccountTags.GetAccountDetailInfo)
        {
            AccountId = userId;

            AddMessage(AccountTags.AccountId, new StringElement(userId));
        }

        protected GetAccountDetailInfoRequest(Message message):base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static GetAccountDetailInfoRequest Convert(Message message)
        {
            if (message.Tag == AccountTags.GetAccountDetailInfo)
            {
                return new GetAccountDetailInfoRequest(message);
            }

            return null;
        }
    }
}
