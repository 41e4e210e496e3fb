/*
 * Abstract base for paged queries. It stores a page index, a page size and a keyword string and
 * writes them under the PageIndex, PageSize and Keyword keys. Derived classes pass in their own
 * message tag and reuse the reading constructor to restore these three values.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal abstract class PagedCollectionRequest : DictionaryMessage
    {
        /// <summary>
        ///     页索引
        /// </summary>
        public int PageIndex { get; }

        /// <summary>
        ///     页容量
        /// </summary>
        public int PageSize { get; }

        /// <summary>
        ///     表达式
        /// </summary>
        public string Keyword { get; }

        /// <summary>
        /// The tag comes from the derived class, so each kind of paged query keeps its own message
        /// tag while sharing these three fields.
        /// </summary>
        protected PagedCollectionRequest(MessageTag tag, int pageIndex, int pageSize, string keyword) : base(tag)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            // The values are written as given, with no range checks on index or size here.
            AddMessage(AfterSalesTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(AfterSalesTags.PageSize, new IntegerElement(pageSize));
            AddMessage(AfterSalesTags.Keyword, new StringElement(keyword));
        }

        protected PagedCollectionRequest(Message message) : base(message)
        {
            PageIndex = GetElement<IntegerElement>(AfterSalesTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(AfterSalesTags.PageSize).Value;
            Keyword = GetElement<StringElement>(AfterSalesTags.Keyword).Value;
        }
    }
}
