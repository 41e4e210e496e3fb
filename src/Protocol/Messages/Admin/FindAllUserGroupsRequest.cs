/*
 * Request for the user groups visible to one admin. The admin id is written and read under the
 * AdminId tag. Convert adds a tag check in front of the message constructor.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllUserGroupsRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public FindAllUserGroupsRequest(string adminId)
            : base(AdminTags.FindAllUserGroupsRequest)
        {
            AdminId = adminId;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        /// <summary>
        /// This constructor is public, so a caller can invoke it directly and skip the tag check
        /// that Convert performs.
        /// </summary>
        public FindAllUserGroupsRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }
        public static FindAllUserGroupsRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllUserGroupsRequest ? null : new FindAllUserGroupsRequest(message);
        }
    }
}
