/*
 * Carries a reduced organization record with only id, description and name, written under the same
 * tags OrganizationMessage uses for those three fields.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class OrganizationNoExpandMessage : DictionaryMessage
    {
        public string Id { get; set; }
        public string Description { get; }
        public string Name { get; }

        /// <summary>
        /// Uses the Organization tag shared with OrganizationMessage, so either Convert accepts the
        /// same tag. Which shape is parsed depends on which Convert the caller invokes.
        /// </summary>
        public OrganizationNoExpandMessage(string id, string description, string name) : base(AdminTags.Organization)
        {
            Id = id;
            Description = description;
            Name = name;

            AddMessage(AdminTags.OrganizationId, new StringElement(Id));
            AddMessage(AdminTags.ApplyDescription, new StringElement(Description));
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        OrganizationNoExpandMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.OrganizationId).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        public static OrganizationNoExpandMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.Organization)
                return null;
            return new OrganizationNoExpandMessage(message);
        }
    }
}
