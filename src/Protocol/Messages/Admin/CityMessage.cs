using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    /// <summary>
    /// City record, laid out as ProvinceMessage is; OrganizationMessage nests it under its tag.
    /// </summary>
    internal class CityMessage : DictionaryMessage
    {
        public string Id { get; }
        public string Description { get; }
        public string Name { get; }

        public CityMessage(string id, string description, string name) : base(AdminTags.CityMessage)
        {
            Id = id;
            Description = description;
            Name = name;
            AddMessage(AdminTags.ID, new StringElement(id));
            AddMessage(AdminTags.ApplyDescription, new StringElement(description));
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        private CityMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        /// <summary>
        /// Returns null unless the tag is CityMessage.
        /// </summary>
        public static CityMessage Convert(Message message)
        {
            return message.Tag != AdminTags.CityMessage ? null : new CityMessage(message);
        }
    }
}
