/*
 * Carries a request to create a feature with a name, a description and two flags. The building
 * constructor adds the strings as string elements and the flags as BoolElements, with the
 * description under the ApplyDescription tag. The private message constructor reads the same four
 * tags back, and Convert returns null for any message whose tag is not NewFeatureRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class NewFeatureRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Description { get; }

        public bool IsDefault { get; }

        public bool AssignToAllUsers { get; }

        public NewFeatureRequest(string name, string description, bool isDefault, bool assignToAllUsers)
            : base(AdminTags.NewFeatureRequest)
        {
            Name = name;
            AddMessage(AdminTags.Name, new StringElement(name));

            Description = description;
            AddMessage(AdminTags.ApplyDescription, new StringElement(description));

            IsDefault = isDefault;
            AddMessage(AdminTags.IsDefault, new BoolElement(isDefault));

            AssignToAllUsers = assignToAllUsers;
            AddMessage(AdminTags.AssignToAllUsers, new BoolElement(assignToAllUsers));
        }

        private NewFeatureRequest(Message message)
            : base(message)
        {
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            // Both flags are read as BoolElement, matching how the building constructor wrote
            // them.
            IsDefault = GetElement<BoolElement>(AdminTags.IsDefault).Value;
            AssignToAllUsers = GetElement<BoolElement>(AdminTags.AssignToAllUsers).Value;
        }

        public static NewFeatureRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewFeatureRequest ? null : new NewFeatureRequest(message);
        }
    }
}
