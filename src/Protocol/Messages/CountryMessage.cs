/*
 * Carries a country record of id, description and name as a dictionary message under
 * AdminTags.CountryMessage. The public constructor writes the three values as string elements.
 * Convert rebuilds them from a received Message and returns null for any other tag.
 */
using System;

using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages
{
    internal class CountryMessage : DictionaryMessage
    {

        public String Id { get; set; }
        public String Description { get; }
        public String Name { get; }

        public CountryMessage(String id, String description, String name) : base(AdminTags.CountryMessage)
        {
            Id = id;
            Description = description;
            Name = name;

            AddMessage(AdminTags.ID, new StringElement(Id));
            // Description is written under AdminTags.ApplyDescription and read back from the same
            // tag in the private constructor, so both sides must keep using it.
            AddMessage(AdminTags.ApplyDescription, new StringElement(Description));
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        private CountryMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        public static CountryMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.CountryMessage)
            {
                return null;
            }

            return new CountryMessage(message);
        }
    }
}
