using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.API
{
    /// <summary>
    /// 指定检查不存在队列文件的独白
    /// </summary>
    internal class ExamDatasNotExistResult : DictionaryMessage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExamDatasNotExistResult() : base(APITags.ExamDatasNotExistResult)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message"></param>
        public ExamDatasNotExistResult(Message message) : base(message)
        {
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>自身独白</returns>
        public new static ExamDatasNotExistResult Convert(Message message)
        {
            // This message carries no fields; the tag alone is the signal.
            return message.Tag == APITags.ExamDatasNotExistResult ? new ExamDatasNotExistResult(message) : null;
        }
    }
}
