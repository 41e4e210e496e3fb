/*
 * Carries an organization's id, name, description and shared flag as a dictionary message tagged
 * OrganizationInfo. The public constructor sets each property and adds a matching tagged element,
 * so one object is both readable in code and ready to send. The private constructor reads the same
 * four tags back from a received message. Callers can only reach it through Convert, which checks
 * the tag first and returns null for any other message, so every caller must test the result for
 * null.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Common
{
    public class OrganBaseInfoMessage : DictionaryMessage
    {
        public string OrganizationId { get; }

        public string Name { get; }

        public string Description { get; }

        public bool IsShared { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">机构名称</param>
        /// <param name="description">描述</param>
        /// <param name="isShared">是否共享</param>
        public OrganBaseInfoMessage(string organizationId, string name, string description,
            bool isShared = false)
            : base(CommonTags.OrganizationInfo)
        {
            OrganizationId = organizationId;
            AddMessage(CommonTags.OrganizationId, new StringElement(organizationId));

            Name = name;
            AddMessage(CommonTags.OrganizationName, new StringElement(name));

            Description = description;
            AddMessage(CommonTags.OrganizationDescription, new StringElement(description));

            IsShared = isShared;
            AddMessage(CommonTags.IsShared, new BoolElement(isShared));
        }

        /// <summary>
        /// Reads back by the same tags the public constructor writes, so a tag changed on one side
        /// must change on the other or decoding reads the wrong element.
        /// </summary>
        private OrganBaseInfoMessage(Message message)
            : base(message)
        {
            OrganizationId = GetElement<StringElement>(CommonTags.OrganizationId).Value;

            Name = GetElement<StringElement>(CommonTags.OrganizationName).Value;

            Description = GetElement<StringElement>(CommonTags.OrganizationDescription).Value;

            IsShared = GetElement<BoolElement>(CommonTags.IsShared).Value;
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>机构基本信息</returns>
        public static OrganBaseInfoMessage Convert(Message message)
        {
            if (message.Tag == CommonTags.OrganizationInfo)
                return new OrganBaseInfoMessage(message);
            return null;
        }
    }
}
