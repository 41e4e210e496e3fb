/*
 * Defines two account messages that each round-trip through tagged transfer elements: a building
 * constructor writes values under AccountTags keys, a constructor taking a received Message reads
 * them back by the same keys, and a static Convert wraps a Message only when its Tag matches,
 * returning null otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    ///     响应指定Id账号不存在地址
    /// </summary>
    internal class AccountsIsNotExsitingResult : DictionaryMessage
    {
        public IEnumerable<string> AccountIds { get; }

        public AccountsIsNotExsitingResult(IEnumerable<string> userIds) : base(AccountTags.AccountsIsNotExisting)
        {
            // Each id becomes a StringElement under AccountTags.AccountId inside one ListElement.
            // An empty sequence still writes an empty list, and duplicate ids are not removed.
            var list = new ListElement();
            foreach (var userId in userIds)
            {
                list.AddMessage(AccountTags.AccountId, new StringElement(userId));
            }
            AddMessage(AccountTags.AccountIds, list);
        }

        public AccountsIsNotExsitingResult(Message message) : base(message)
        {
            // Each list entry's Element is cast to StringElement and its values are copied into an
            // array, so ids "a" and "b" give ["a", "b"]. An entry of any other element type makes
            // the cast throw.
            AccountIds = this.GetElement<ListElement>(AccountTags.AccountIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static AccountsIsNotExsitingResult Convert(Message message)
        {
            return message.Tag == AccountTags.AccountsIsNotExisting ? new AccountsIsNotExsitingResult(message) : null;
        }
    }


    /// <summary>
    ///     新获取账号信息接口
    /// </summary>
    internal class NewGetAccountDetailInfoRequest : ClientRequestMessage
    {
        public string AccountId { get; }

        public NewGetAccountDetailInfoRequest(string userId) : base(AccountTags.NewGetAccountDetailInfoRequest)
        {
            AccountId = userId;
            AddMessage(AccountTags.AccountId, new StringElement(userId));
        }

        private NewGetAccountDetailInfoRequest(Message message) : base(message)
        {
            AccountId = this.GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static NewGetAccountDetailInfoRequest Convert(Message message)
        {
            return message.Tag == AccountTags.NewGetAccountDetailInfoRequest ? new NewGetAccountDetailInfoRequest(message) : null;
        }
    }
}
