/*
 * Request holding a user id, sent under the after-sales FindUserInfoRequest tag. It stores the id
 * under AccountTags.UserId, the same key that decoding reads. Convert returns null unless the tag
 * matches, and the protected constructor lets subclasses decode.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class FindAfterSalesUserInfoRequest : DictionaryMessage
    {
        public string UserId { get; }

        public FindAfterSalesUserInfoRequest(string userId)
            : base(AfterSalesTags.FindUserInfoRequest)
        {
            UserId = userId;
            AddMessage(AccountTags.UserId, new StringElement(userId));
        }

        protected FindAfterSalesUserInfoRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(AccountTags.UserId).Value;
        }

        public static FindAfterSalesUserInfoRequest Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.FindUserInfoRequest)
                return new FindAfterSalesUserInfoRequest(message);
            return null;
        }
    }
}
