/*
 * Returns course information as a list of ApplicationInfoMessage entries, exposed through a
 * property named Users. The list is stored under AccountTags.SearchUsersMessage inside a message
 * tagged TrainingTags.GetCourseInfoResult. The list constructor writes the entries, and the
 * Message constructor converts them back.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Account;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 获取课程信息结果
    /// </summary>
    internal class GetCourseInfoResult : DictionaryMessage
    {
        /// <summary>
        /// 获取搜索到的用户信息
        /// </summary>
        public IEnumerable<ApplicationInfoMessage> Users { get; }

        /// <summary>
        /// 利用账户信息列表初始化 GetUserSearchResult 对象
        /// </summary>
        /// <param name="users">账户信息列表</param>
        public GetCourseInfoResult(IEnumerable<ApplicationInfoMessage> users)
            : base(TrainingTags.GetCourseInfoResult)
        {
            // users must not be null, since ToList on null throws ArgumentNullException.
            var applicationContainer = users.ToList();
            var listElement = new ListElement();
            foreach (var item in applicationContainer)
            {
                listElement.AddMessage(item);
            }
            // The property keeps the sequence as passed, while the element holds the items taken
            // from the list built above.
            Users = users;
            AddMessage(AccountTags.SearchUsersMessage, listElement);
        }

        /// <summary>
        /// 使用Message对象初始化 GetUserSearchResult 对象
        /// </summary>
        /// <param name="message">Message 对象</param>
        public GetCourseInfoResult(Message message)
            : base(message)
        {
            // Entries are converted one by one and kept in an array. Unlike ApplicationMessages in
            // UserApplicationChangedNotification, nothing here removes null results of Convert.
            Users = this.GetElement<ListElement>(AccountTags.SearchUsersMessage)
                .Value
                .Select(ApplicationInfoMessage.Convert)
                .ToArray();
        }

        /// <summary>
        /// 利用一个通用Message对象创建 GetUserSearchResult 对象实例
        /// </summary>
        /// <param name="message">通用的 Message 对象</param>
        /// <returns>GetUserSearchResult 对象实例; 不匹配时返回null</returns>
        public new static GetCourseInfoResult Convert(Message message)
        {
            // Any tag other than TrainingTags.GetCourseInfoResult gives null.
            if (message.Tag != TrainingTags.GetCourseInfoResult)
                return null;
            return new GetCourseInfoResult(message);
        }
    }
}
