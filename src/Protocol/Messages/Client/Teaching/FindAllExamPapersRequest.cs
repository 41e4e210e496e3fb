/*
 * Builds and parses the request for one page of exam papers, filtered by creator id and keyword.
 * The first constructor records the four values and adds them under CreatorId, PageIndex, PageSize
 * and Keyword. The message constructor reads those keys back with the same element types: string,
 * integer, integer, string. Convert lets a message reach the message constructor only when its tag
 * is FindAllExamPapersRequest, and gives null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 查找所有试卷请求
    /// </summary>
    internal class FindAllExamPapersRequest : ClientRequestMessage
    {
        /// <summary>
        /// 创建者Id
        /// </summary>
        public string CreatorId { get; }
        /// <summary>
        /// 查询的页码（从0开始）
        /// </summary>
        public int PageIndex { get; }
        /// <summary>
        /// 每页显示的数量
        /// </summary>
        public int PageSize { get; }
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keyword { get; }

        /// <summary>
        /// 查找所有试卷请求
        /// </summary>
        /// <param name="creatorId"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="keyword"></param>
        public FindAllExamPapersRequest(string creatorId, int pageIndex, int pageSize, string keyword) : base(TeachingTags.FindAllExamPapersRequest)
        {
            CreatorId = creatorId;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            AddMessage(TeachingTags.CreatorId, new StringElement(CreatorId));
            AddMessage(TeachingTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(TeachingTags.PageSize, new IntegerElement(pageSize));
            AddMessage(TeachingTags.Keyword, new StringElement(keyword));
        }

        #region 反向转换支持.

        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public FindAllExamPapersRequest(Message message) : base(message)
        {
            // This constructor is public, so calling it directly skips the tag check that Convert
            // performs. The keys read here must be exactly the ones the other constructor writes.
            CreatorId = GetElement<StringElement>(TeachingTags.CreatorId).Value;
            PageIndex = GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TeachingTags.PageSize).Value;
            Keyword = GetElement<StringElement>(TeachingTags.Keyword).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static FindAllExamPapersRequest Convert(Message message)
        {
            // A null message throws on the Tag access. A message with any other tag returns null
            // instead of an instance.
            if (message.Tag != TeachingTags.FindAllExamPapersRequest)
            {
                return null;
            }
            return new FindAllExamPapersRequest(message);
        }
        #endregion 
    }
}
