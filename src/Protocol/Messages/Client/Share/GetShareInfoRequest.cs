/*
 * Builds and parses the request for sharing information about one item: a share type, the key of
 * the shared data and a language, all under the GetShareUrlRequest tag. The public constructor
 * stores each value and writes it as a tagged element. Convert checks the tag before the protected
 * constructor reads the same three tags back.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Share
{
    /// <summary>
    /// 获取共享地址
    /// </summary>
    internal class GetShareInfoRequest : DictionaryMessage
    {
        /// <summary>
        /// 共享类型。
        /// </summary>
        public ShareType ShareType { get; }

        /// <summary>
        /// 获取分享数据。
        /// </summary>
        public string PrimaryKey { get; }

        /// <summary>
        /// 灌入语言
        /// </summary>
        public string Language { get; }

        /// <summary>
        /// 初始化GetShareInfoRequest类。
        /// </summary>
        /// <param name="primaryKey">分享数据</param>
        /// <param name="language">语言</param>
        public GetShareInfoRequest(ShareType shareType, string primaryKey, string language)
            : base(ShareTags.GetShareUrlRequest)
        {
            ShareType = shareType;
            // The enum is sent as its integer value and decoding casts it back. C# allows any
            // integer in that cast, so a value with no named member still decodes without error.
            AddMessage(ShareTags.ShareType, new IntegerElement((int)shareType));

            PrimaryKey = primaryKey;
            AddMessage(ShareTags.PrimaryKey, new StringElement(primaryKey));

            Language = language;
            AddMessage(ShareTags.Language, new StringElement(language));
        }

        /// <summary>
        /// 依消息初始化GetShareInfoRequest类。
        /// </summary>
        /// <param name="message">消息。</param>
        protected GetShareInfoRequest(Message message)
            : base(message)
        {
            ShareType = (ShareType)this.GetElement<IntegerElement>(ShareTags.ShareType).Value;
            PrimaryKey = this.GetElement<StringElement>(ShareTags.PrimaryKey).Value;
            Language = this.GetElement<StringElement>(ShareTags.Language).Value;
        }

        public static GetShareInfoRequest Convert(Message message)
        {
            // Any other tag yields null rather than an exception.
            if (message.Tag == ShareTags.GetShareUrlRequest)
            {
                return new GetShareInfoRequest(message);
            }

            return null;
        }
    }
}
