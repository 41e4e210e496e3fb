using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 更新用户信息
    /// </summary>
    internal class UpdateUserInfoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 用户信息
        /// </summary>
        public UserMessage User { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="nickName"></param>
        /// <param name="genderType"></param>
        /// <param name="region"></param>
        /// <param name="hospital"></param>
        /// <param name="department"></param>
        public UpdateUserInfoRequest(string userId, string nickName, GenderType genderType, string region, string hospital, string department)
            : base(AccountTags.UpdateUserInfo)
        {
            // The user fields travel as one nested UserMessage tagged UserInfo, not as separate
            // elements of this request.
            User = new UserMessage(userId, nickName, genderType, region, hospital, department);
            AddMessage(User);
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="message"></param>
        private UpdateUserInfoRequest(Message message)
            : base(message)
        {
            // Reads the nested UserInfo message back; UserMessage.Convert returns null if that
            // child carries a different tag.
            User = UserMessage.Convert(GetMessage(AccountTags.UserInfo));
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static UpdateUserInfoRequest Convert(Message message)
        {
            // Any other tag yields null.
            return message.Tag == AccountTags.UpdateUserInfo ? new UpdateUserInfoRequest(message) : null;
        }
    }
}
