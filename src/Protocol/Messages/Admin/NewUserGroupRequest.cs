/*
 * Carries a request to create a user group with a name, a description and the creating admin's id.
 * Each value is kept in a property and added as a string element. The private message constructor
 * reads the three tags back, and Convert returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class NewUserGroupRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Description { get; }

        public string CreateAdminId { get; }

        public NewUserGroupRequest(string name, string description, string adminId) : base(AdminTags.NewUserGroupRequest)
        {
            Name = name;
            AddMessage(AdminTags.Name, new StringElement(name));

            Description = description;
            AddMessage(AdminTags.ApplyDescription, new StringElement(description));

            // The adminId parameter becomes CreateAdminId and travels under the AdminId tag.
            CreateAdminId = adminId;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        private NewUserGroupRequest(Message message)
            : base(message)
        {
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            CreateAdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static NewUserGroupRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewUserGroupRequest ? null : new NewUserGroupRequest(message);
        }
    }
}
