/*
 * Defines the shared shape of paged list requests and their success replies for the Remedical
 * messages, with the message tag chosen by the caller so that many list kinds can reuse the same
 * fields. Each type has an encoding constructor that stores its properties and writes matching
 * tagged elements. A decoding constructor reads those same tags back from a received message.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical
{
    public class GetListRequest : DictionaryMessage
    {
        public string Keyword { get; }
        public int PageIndex { get; }
        public int PageSize { get; }
        public bool LoadAll { get; }

        /// <summary>
        /// Protected, so only derived request types build one. The keyword defaults to an empty
        /// string and loadAll to false. All four elements are always written, so the decoding
        /// constructor can read each tag unconditionally.
        /// </summary>
        protected GetListRequest(int pageIndex, int pageSize, MessageTag messageTag, string keyword = "", bool loadAll = false)
            : base(messageTag)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            LoadAll = loadAll;

            this.AddMessage(RemedicalTags.PageIndex, new IntegerElement(pageIndex));
            this.AddMessage(RemedicalTags.PageSize, new IntegerElement(pageSize));
            this.AddMessage(RemedicalTags.Keyword, new StringElement(keyword));
            this.AddMessage(RemedicalTags.LoadAll, new BoolElement(loadAll));
        }
        protected GetListRequest(Message message)
            : base(message)
        {
            this.PageIndex = this.GetElement<IntegerElement>(RemedicalTags.PageIndex).Value;
            this.PageSize = this.GetElement<IntegerElement>(RemedicalTags.PageSize).Value;
            this.Keyword = this.GetElement<StringElement>(RemedicalTags.Keyword).Value;
            this.LoadAll = this.GetElement<BoolElement>(RemedicalTags.LoadAll).Value;
        }
    }

    public class GetListSuccess : DictionaryMessage
    {
        public int TotalCount { get; }

        /// <summary>
        /// Carries only the total number of matching items, not the page items themselves, and the
        /// tag again comes from the caller.
        /// </summary>
        public GetListSuccess(int totalCount, MessageTag tag)
            : base(tag)
        {
            TotalCount = totalCount;
            this.AddMessage(RemedicalTags.TotalCount, new IntegerElement(totalCount));
        }

        public GetListSuccess(Message message)
            : base(message)
        {
            TotalCount = this.GetElement<IntegerElement>(RemedicalTags.TotalCount).Value;
        }
    }
}
