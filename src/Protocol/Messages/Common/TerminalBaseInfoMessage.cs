/*
 * Describes a terminal by id, name, description, owning organization and shared flag, packed as a
 * dictionary message tagged TerminalInfo. The public constructor stores each value in a property
 * and adds it under its own tag. The private constructor rebuilds the properties from a received
 * message by the same five tags. Convert checks the TerminalInfo tag before building, and returns
 * null for any other tag. The organization id reuses CommonTags.OrganizationId, the same tag that
 * OrganBaseInfoMessage uses.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Common
{
    public class TerminalBaseInfoMessage : DictionaryMessage
    {
        public string TerminalId { get; }

        public string Name { get; }

        public string Description { get; }

        public string OrganizationId { get; }

        public bool IsShared { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="terminalId">终端ID</param>
        /// <param name="name">终端名称</param>
        /// <param name="description">描述</param>
        /// <param name="organizationId">机构</param>
        /// <param name="isShared">是否共享</param>
        public TerminalBaseInfoMessage(string terminalId, string name, string description,
            string organizationId = "", bool isShared = false)
            : base(CommonTags.TerminalInfo)
        {
            TerminalId = terminalId;
            AddMessage(CommonTags.TerminalId, new StringElement(terminalId));

            Name = name;
            AddMessage(CommonTags.TerminalName, new StringElement(name));

            Description = description;
            AddMessage(CommonTags.TerminalDescription, new StringElement(description));

            // organizationId defaults to an empty string, so this element is added even when the
            // caller gives no organization.
            OrganizationId = organizationId;
            AddMessage(CommonTags.OrganizationId, new StringElement(organizationId));

            IsShared = isShared;
            AddMessage(CommonTags.IsShared, new BoolElement(isShared));
        }

        /// <summary>
        /// Expects all five tags written above to be present in the incoming message.
        /// </summary>
        private TerminalBaseInfoMessage(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(CommonTags.TerminalId).Value;

            Name = GetElement<StringElement>(CommonTags.TerminalName).Value;

            Description = GetElement<StringElement>(CommonTags.TerminalDescription).Value;

            OrganizationId = GetElement<StringElement>(CommonTags.OrganizationId).Value;

            IsShared = GetElement<BoolElement>(CommonTags.IsShared).Value;
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>终端基本信息</returns>
        public static TerminalBaseInfoMessage Convert(Message message)
        {
            // A null result means the message was some other kind; callers must check for it.
            if (message.Tag == CommonTags.TerminalInfo)
                return new TerminalBaseInfoMessage(message);
            return null;
        }
    }
}
