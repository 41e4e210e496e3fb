using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    /// <summary>
    /// Base of the requests that ask for one page of a collection, filtered by a keyword.
    /// </summary>
    internal class FindPagedCollectionRequest : ClientRequestMessage
    {
        public FindPagedCollectionRequest(MessageTag tag, int pageIndex, int pageSize, string keyword)
            : base(tag)
        {
            AddMessage(AdminTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(AdminTags.PageSize, new IntegerElement(pageSize));
            AddMessage(AdminTags.Keyword, new StringElement(keyword));
        }

        public FindPagedCollectionRequest(Message message)
            : base(message)
        {
        }
    }
}
