/*
 * Notifies that a user's application resources changed, holding ApplicationInfoMessage entries in
 * one ListElement under AccountTags.ApplicationInfoMessages. A sender creates an empty
 * notification, which registers that list, then calls AddApplication for each entry. A receiver
 * builds the notification from a Message and reads ApplicationMessages.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 应用资源变更通知
    /// </summary>
    internal class UserApplicationChangedNotification : DictionaryMessage
    {
        /// <summary>
        /// 应用资源列表
        /// </summary>
        public IReadOnlyList<ApplicationInfoMessage> ApplicationMessages
        {
            get
            {
                // Each call converts the stored entries anew and returns a fresh list, leaving out
                // entries whose conversion gave null. The result is a snapshot, so editing it does
                // not change the message.
                return new List<ApplicationInfoMessage>(
                    _applications.Value
                        .Select(ApplicationInfoMessage.Convert).ToList().Where(application => application != null));
            }
        }
        /// <summary>
        /// Although readonly, this field is assigned again in the Message constructor, which
        /// replaces the initial empty list with the one read from the message.
        /// </summary>
        private readonly ListElement _applications = new ListElement();
        /// <summary>
        /// 构造
        /// </summary>
        public UserApplicationChangedNotification()
            : base(AccountTags.UserApplicationChangedNotification)
        {
            AddMessage(AccountTags.ApplicationInfoMessages, _applications);
        }

        /// <summary>
        /// 构造
        /// </summary>
        public UserApplicationChangedNotification(Message message)
            : base(message)
        {
            _applications = this.GetElement<ListElement>(AccountTags.ApplicationInfoMessages);
        }

        /// <summary>
        /// 添加应用
        /// </summary>
        /// <param name="application"></param>
        public void AddApplication(ApplicationInfoMessage application)
        {
            // Appends to _applications, the list element that the default constructor passed to
            // AddMessage.
            _applications.AddMessage(application);
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static UserApplicationChangedNotification Convert(Message message)
        {
            return message.Tag == AccountTags.UserApplicationChangedNotification
                       ? new UserApplicationChangedNotification(message): null;
        }
    }
}
