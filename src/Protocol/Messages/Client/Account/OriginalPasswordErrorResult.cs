/*
 * Reports that the original password was wrong. The message carries only the tag
 * AccountTags.OriginalPasswordErrorResult and no payload, so both constructors just pass the tag
 * or the received Message to the base.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 原始密码错误
    /// </summary>
    internal class OriginalPasswordErrorResult : DictionaryMessage
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public OriginalPasswordErrorResult()
            : base(AccountTags.OriginalPasswordErrorResult)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message"></param>
        private OriginalPasswordErrorResult(Message message)
            : base(message)
        {
        }

        /// <summary>
        /// 转化消息数据为自身类型的数据
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static OriginalPasswordErrorResult Convert(Message message)
        {
            // The private Message constructor is reached only here, after the tag has matched;
            // other tags return null.
            if (message.Tag != AccountTags.OriginalPasswordErrorResult)
                return null;
            return new OriginalPasswordErrorResult(message);
        }
    }
}
