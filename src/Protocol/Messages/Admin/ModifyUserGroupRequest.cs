/*
 * Carries a request to change a user group's name and description, identified by the group's id.
 * The public constructor keeps each value in a property and adds it as a string element under its
 * tag. The private constructor reads the same three tags back from a received message, so outside
 * code reaches it only through Convert.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class ModifyUserGroupRequest : ClientRequestMessage
    {
        public string Id { get; }
        public string Name { get; }
        public string Description { get; }

        public ModifyUserGroupRequest(string id, string name, string description) : base(AdminTags.ModifyUserGroupRequest)
        {
            Id = id;
            AddMessage(AdminTags.ID, new StringElement(id));

            Description = description;
            AddMessage(AdminTags.ApplyDescription, new StringElement(description));

            Name = name;
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        private ModifyUserGroupRequest(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        public static ModifyUserGroupRequest Convert(Message message)
        {
            // Returns null instead of throwing when the message has another tag.
            return message.Tag != AdminTags.ModifyUserGroupRequest ? null : new ModifyUserGroupRequest(message);
        }
    }
}
