/*
 * Carries a province's id, description and name under the ProvinceMessage tag; OrganizationMessage
 * nests it and parses it back through Convert.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class ProvinceMessage : DictionaryMessage
    {
        public string Id { get; set; }
        public string Description { get; }
        public string Name { get; }

        public ProvinceMessage(string id, string description, string name) : base(AdminTags.ProvinceMessage)
        {
            Id = id;
            Description = description;
            Name = name;

            // The id goes under the generic ID tag and the description under ApplyDescription, and
            // the parsing constructor reads those same tags.
            AddMessage(AdminTags.ID, new StringElement(Id));
            AddMessage(AdminTags.ApplyDescription, new StringElement(Description));
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        ProvinceMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        public static ProvinceMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.ProvinceMessage)
                return null;
            return new ProvinceMessage(message);
        }
    }
}
