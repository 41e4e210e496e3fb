/*
 * Result carrying an AfterSalesUserType under the after-sales FindUserInfoResult tag. The enum is
 * sent as its integer value under AccountTags.UserType and cast back on decode. Convert returns
 * null for other tags.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class FindAfterSalesUserInfoResult : DictionaryMessage
    {
        public AfterSalesUserType UserType { get; }

        public FindAfterSalesUserInfoResult(AfterSalesUserType userType)
            : base(AfterSalesTags.FindUserInfoResult)
        {
            UserType = userType;
            AddMessage(AccountTags.UserType, new IntegerElement((int) userType));
        }

        protected FindAfterSalesUserInfoResult(Message message)
            : base(message)
        {
            // The integer is cast without a range check, so a value with no named
            // AfterSalesUserType member still decodes as that number.
            UserType = (AfterSalesUserType) GetElement<IntegerElement>(AccountTags.UserType).Value;
        }

        public static FindAfterSalesUserInfoResult Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.FindUserInfoResult)
                return new FindAfterSalesUserInfoResult(message);
            return null;
        }
    }
}
