/*
 * Client request that pairs a user id with a keyword, each encoded as a string element under its
 * own after-sales tag. The private constructor reads both back. Convert builds from a message only
 * when its tag is FindPatchesRequest and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class FindPatchesByUserIdRequest : ClientRequestMessage
    {
        public string UserId { get; }
        public string Keyword { get; }

        public FindPatchesByUserIdRequest(string userId, string keyword)
            : base(AfterSalesTags.FindPatchesRequest)
        {
            UserId = userId;
            AddMessage(AfterSalesTags.UserId, new StringElement(userId));

            Keyword = keyword;
            AddMessage(AfterSalesTags.Keyword, new StringElement(keyword));
        }

        private FindPatchesByUserIdRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(AfterSalesTags.UserId).Value;
            Keyword = GetElement<StringElement>(AfterSalesTags.Keyword).Value;
        }

        public new static FindPatchesByUserIdRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindPatchesRequest ? new FindPatchesByUserIdRequest(message) : null;
        }
    }
}
