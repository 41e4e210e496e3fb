/*
 * Reports that a visitor account is already in use; the message carries only the tag
 * AccountTags.VisitorAccountHasBeenUserd and no fields.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 游客账户已经被使用
    /// </summary>
    internal class VisitorAccountHasBeenUserd : DictionaryMessage
    {
        /// <summary>
        /// 构造
        /// </summary>
        public VisitorAccountHasBeenUserd() : base(AccountTags.VisitorAccountHasBeenUserd)
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="message"></param>
        private VisitorAccountHasBeenUserd(Message message) : base(message)
        {
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static VisitorAccountHasBeenUserd Convert(Message message)
        {
            // The private Message constructor runs only when the tag matches; otherwise the result
            // is null.
            return message.Tag == AccountTags.VisitorAccountHasBeenUserd ? new VisitorAccountHasBeenUserd(message) : null;
        }
    }
}
