/*
 * Carries one terminal's record as nine elements under the TerminalMessage tag: id, description,
 * creation time, name, serial number, model, owning organization id and name, and a live-support
 * flag. The public constructor writes each value to a property and to its element. The private
 * constructor, reached only through Convert after the tag check, reads every one of those tags
 * back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class TerminalMessage : DictionaryMessage
    {
        public string Id { get; set; }
        public string Description { get; }
        public DateTime CreateTime { get; }
        public string Name { get; }
        public string SerialNumber { get; }
        public string Model { get; }
        public string OrganizationId { get; }
        public string OrganizationName { get; }
        public bool SupportLive { get; }

        public TerminalMessage(string id, string description, DateTime createTime, string name, string serialNumber, string model, string organizationId, string organizationName, bool supportLive) : base(AdminTags.TerminalMessage)
        {
            Id = id;
            Description = description;
            CreateTime = createTime;
            Name = name;
            SerialNumber = serialNumber;
            Model = model;
            OrganizationId = organizationId;
            OrganizationName = organizationName;
            SupportLive = supportLive;

            // The id and description use the terminal-specific TerminalId and TerminalDescription
            // tags, not the ID and ApplyDescription tags the organization and province messages
            // use, so readers of this message must use these tags.
            AddMessage(AdminTags.TerminalId, new StringElement(Id));
            AddMessage(AdminTags.TerminalDescription, new StringElement(Description));
            AddMessage(AdminTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.SerialNumber, new StringElement(SerialNumber));
            AddMessage(AdminTags.Model, new StringElement(Model));
            // The owning organization is carried as a flat id and name rather than as a nested
            // OrganizationMessage.
            AddMessage(AdminTags.OrganizationId, new StringElement(organizationId));
            AddMessage(AdminTags.OrganizationName, new StringElement(organizationName));
            AddMessage(AdminTags.SupportLive, new BoolElement(supportLive));
        }

        /// <summary>
        /// Reads the same nine tags the public constructor writes, so a new field has to be added
        /// to both constructors under one tag.
        /// </summary>
        TerminalMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.TerminalId).Value;
            Description = GetElement<StringElement>(AdminTags.TerminalDescription).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            SerialNumber = GetElement<StringElement>(AdminTags.SerialNumber).Value;
            Model = GetElement<StringElement>(AdminTags.Model).Value;
            OrganizationId = GetElement<StringElement>(AdminTags.OrganizationId).Value;
            OrganizationName = GetElement<StringElement>(AdminTags.OrganizationName).Value;
            SupportLive = GetElement<BoolElement>(AdminTags.SupportLive).Value;
        }

        /// <summary>
        /// Returns null when the tag is not TerminalMessage, so callers must check the result
        /// before use.
        /// </summary>
        public static TerminalMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.TerminalMessage)
                return null;
            return new TerminalMessage(message);
        }
    }
}
