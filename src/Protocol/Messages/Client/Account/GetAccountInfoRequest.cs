/*
 * Personal info request sent with tag AccountTags.FindUser, so receivers dispatch on FindUser
 * rather than on anything matching the class name. The account id is stored under
 * RemedicalTags.RdAccountId, not AccountTags.AccountId as in the other account requests, and
 * Convert reads it back from that key only when the tag matches.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 获取个人信息
    /// </summary>
    internal class GetAccountInfoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId { get; }

        public GetAccountInfoRequest(string userId) : base(AccountTags.FindUser)
        {
            AccountId = userId;

            AddMessage(RemedicalTags.RdAccountId,new StringElement(userId));
        }

        protected GetAccountInfoRequest(Message message):base(message)
        {
            AccountId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public static GetAccountInfoRequest Convert(Message message)
        {
            if (message.Tag == AccountTags.FindUser)
            {
                return new GetAccountInfoRequest(message);
            }

            return null;
        }
    }
}
