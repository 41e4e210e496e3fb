/*
 * Wraps a single-frame message that names an application, a file and a video type, as a
 * DictionaryMessage tagged APITags.ExamDataImage. The public constructor sets each property and
 * writes it as an element under its own tag. The private constructor reads the same three tags
 * back from a received Message, and Convert is the only way outside code reaches it.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.API
{
    /// <summary>
    /// 单帧动态消息对象
    /// </summary>
    internal class ExamImageMessage : DictionaryMessage
    {
        /// <summary>
        /// 应用标识
        /// </summary>
        public string Application { get; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; }
        /// <summary>
        /// 视频类型
        /// </summary>
        public VidType VidType { get; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="application"></param>
        /// <param name="fileName"></param>
        /// <param name="vidType"></param>
        public ExamImageMessage(string application, string fileName, VidType vidType)
            : base(APITags.ExamDataImage)
        {
            // Each property is set just before its element is written, so the property and the
            // message content hold the same value.
            Application = application;
            AddMessage(APITags.Application, new StringElement(application));
            FileName = fileName;
            AddMessage(APITags.FileName, new StringElement(fileName));
            VidType = vidType;
            // The enum is sent as its int value, and the reading constructor casts it back.
            AddMessage(APITags.VidType, new IntegerElement((int)vidType));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message"></param>
        private ExamImageMessage(Message message)
            : base(message)
        {
            Application = this.GetElement<StringElement>(APITags.Application).Value;
            FileName = this.GetElement<StringElement>(APITags.FileName).Value;
            // The cast does no range check, so an integer with no named VidType member still
            // becomes a VidType.
            VidType = (VidType)this.GetElement<IntegerElement>(APITags.VidType).Value;
        }
        /// <summary>
        /// 独白转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>本身独白</returns>
        public new static ExamImageMessage Convert(Message message)
        {
            // Any other tag gives null, so callers must check the result; a null message throws on
            // the Tag read.
            return message.Tag == APITags.ExamDataImage ? new ExamImageMessage(message) : null;
        }
    }
}
