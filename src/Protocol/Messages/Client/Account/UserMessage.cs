/*
 * Bundles a user's ID, nickname, gender, region, hospital and department as a DictionaryMessage
 * tagged AccountTags.UserInfo, and serves as the nested payload of UpdateUserInfoRequest. The
 * value constructor sets the properties and writes each under an AccountTags key. The Message
 * constructor reads the same keys back, and Convert selects it only when the tag is UserInfo.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 用户信息
    /// </summary>
    internal class UserMessage : DictionaryMessage
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public GenderType GenderType { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// 医院
        /// </summary>
        public string Hospital { get; set; }

        /// <summary>
        /// 科室
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="nickName"></param>
        /// <param name="genderType"></param>
        /// <param name="region"></param>
        /// <param name="hosptial"></param>
        /// <param name="department"></param>
        public UserMessage(string userId, string nickName, GenderType genderType, string region, string hosptial,
                           string department)
            : base(AccountTags.UserInfo)
        {
            // Properties are set first and the elements are then built from them, so both hold the
            // same values at construction. Later changes through the public setters do not reach
            // the elements.
            UserId = userId;
            NickName = nickName;
            GenderType = genderType;
            Region = region;
            Hospital = hosptial;
            Department = department;
            AddMessage(AccountTags.UserId, new StringElement(UserId));
            AddMessage(AccountTags.NickName, new StringElement(NickName));
            // Gender is sent as its int value.
            AddMessage(AccountTags.GenderType, new IntegerElement((int)GenderType));
            AddMessage(AccountTags.Region, new StringElement(Region));
            // Hospital is stored under AccountTags.Hosptial, and the reading constructor uses the
            // same key.
            AddMessage(AccountTags.Hosptial, new StringElement(Hospital));
            AddMessage(AccountTags.Department, new StringElement(Department));
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="message"></param>
        public UserMessage(Message message)
            : base(message)
        {
            UserId = this.GetElement<StringElement>(AccountTags.UserId).Value;
            NickName = this.GetElement<StringElement>(AccountTags.NickName).Value;
            // A plain cast, so an int with no matching GenderType member still becomes a
            // GenderType.
            GenderType = (GenderType) this.GetElement<IntegerElement>(AccountTags.GenderType).Value;
            Region = this.GetElement<StringElement>(AccountTags.Region).Value;
            Hospital = this.GetElement<StringElement>(AccountTags.Hosptial).Value;
            Department = this.GetElement<StringElement>(AccountTags.Department).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public new static UserMessage Convert(Message message)
        {
            // Any other tag yields null, and a null message throws on the Tag read.
            return message.Tag == AccountTags.UserInfo ? new UserMessage(message) : null;
        }
    }
}
