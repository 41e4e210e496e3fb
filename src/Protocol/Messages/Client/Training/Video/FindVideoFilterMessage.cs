/*
 * Encodes and decodes a video search filter: a keyword string and two integers for page index and
 * page size. The value constructor writes them, and the protected constructor reads them back for
 * Convert.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class FindVideoFilterMessage : DictionaryMessage
    {
        public string Keyword { get; }

        public int PageIndex { get; }

        public int PageSize { get; }

        /// <summary>
        /// No range checks are made, so zero or negative page values are stored and sent as given.
        /// </summary>
        public FindVideoFilterMessage(string keyword, int pageIndex, int pageSize) : base(VideoTags.VideoFilter)
        {
            Keyword = keyword;
            AddMessage(VideoTags.Keyword, new StringElement(keyword));

            PageIndex = pageIndex;
            AddMessage(VideoTags.PageIndex, new IntegerElement(pageIndex));

            PageSize = pageSize;
            AddMessage(VideoTags.PageSize, new IntegerElement(pageSize));
        }

        protected FindVideoFilterMessage(Message message) : base(message)
        {
            Keyword = GetElement<StringElement>(VideoTags.Keyword).Value;
            PageIndex = GetElement<IntegerElement>(VideoTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(VideoTags.PageSize).Value;
        }

        /// <summary>
        /// Matches the VideoFilter tag, not a tag named after the class, so senders must build it
        /// with this constructor.
        /// </summary>
        public static FindVideoFilterMessage Convert(Message message)
        {
            if (message.Tag == VideoTags.VideoFilter)
                return new FindVideoFilterMessage(message);
            return null;
        }
    }
}
