/*
 * Carries a successful share reply under the GetShareUrlSuccess tag: the link plus the title, text
 * and image link for the share prompt. The public constructor sets each property and writes it
 * under its own tag, pairing property and element line by line. Convert accepts only that tag and
 * hands the message to the protected constructor. That constructor looks up each of the four
 * values by tag, so their order on the wire does not matter.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Share
{
    /// <summary>
    /// 获取共享URL成功的响应消息。
    /// </summary>
    public class GetShareInfoSuccess : DictionaryMessage
    {
        /// <summary>
        /// 共享URL。
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// 获取分享连接标题
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// 获取分享连接内容
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// 获取分享连接图片URL
        /// </summary>
        public string ImageUrl { get; }


        /// <summary>
        /// 初始化GetShareInfoSuccess类。
        /// </summary>
        /// <param name="url">分享的连接</param>
        /// <param name="title">分享的弹出选择框标题</param>
        /// <param name="text">分享的弹出选择框内文本内容</param>
        /// <param name="imageUrl">分享的弹出选择框图片连接</param>
        public GetShareInfoSuccess(string url, string title, string text, string imageUrl)
            : base(ShareTags.GetShareUrlSuccess)
        {
            // Each value is both kept in the property and written as an element, so a locally
            // built reply and a decoded one expose the same values.
            Url = url;
            AddMessage(ShareTags.Url, new StringElement(url));

            Title = title;
            AddMessage(ShareTags.Title, new StringElement(title));

            Text = text;
            AddMessage(ShareTags.Text, new StringElement(text));

            ImageUrl = imageUrl;
            AddMessage(ShareTags.ImageUrl, new StringElement(imageUrl));
        }

        /// <summary>
        /// 依消息初始化GetShareInfoSuccess类。
        /// </summary>
        /// <param name="message">消息。</param>
        protected GetShareInfoSuccess(Message message)
            : base(message)
        {
            Url = this.GetElement<StringElement>(ShareTags.Url).Value;
            Title = this.GetElement<StringElement>(ShareTags.Title).Value;
            Text = this.GetElement<StringElement>(ShareTags.Text).Value;
            ImageUrl = this.GetElement<StringElement>(ShareTags.ImageUrl).Value;
        }

        /// <summary>
        /// 转换为获取共享URL成功的响应消息。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>查询共享URL成功的响应消息，当传入的消息不是此类型的消息时为null。</returns>
        public static GetShareInfoSuccess Convert(Message message)
        {
            // Callers that try several reply types can test each Convert in turn, since a
            // mismatched tag returns null instead of throwing.
            if (message.Tag == ShareTags.GetShareUrlSuccess)
            {
                return new GetShareInfoSuccess(message);
            }

            return null;
        }
    }
}
