/*
 * Carries a request to register a terminal: name, password, serial number, model, owning
 * organization, creating admin id, a description and two flags. The building constructor sets the
 * properties, then adds one element per property, strings as StringElement and flags as
 * BoolElement. The message constructor reads the nine tags back into the same properties. Convert
 * returns null for any tag other than NewTerminalRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class NewTerminalRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public string Description { get; }

        public string Name { get; }

        public string Password { get; }

        public string SerialNumber { get; }

        public string Model { get; }

        public string OrganizationId { get; }

        public bool SupportLive { get; }

        public bool AssignedToUser { get; }

        /// <summary>
        /// The parameters arrive in a different order from the one in which the elements are added.
        /// Elements are fetched by tag, so the message constructor can read them in its own order.
        /// </summary>
        public NewTerminalRequest(string adminId, string description, string name, string password, string serialNumber,
                                  string model, string organizationId, bool supportLive, bool assignedToUser) : base(AdminTags.NewTerminalRequest)
        {
            AdminId = adminId;
            Description = description;
            Name = name;
            Password = password;
            SerialNumber = serialNumber;
            Model = model;
            OrganizationId = organizationId;
            SupportLive = supportLive;
            AssignedToUser = assignedToUser;

            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.Password, new StringElement(Password));
            // AdminId travels under the generic ID tag and the description under
            // TerminalDescription rather than ApplyDescription. Both constructors must keep these
            // pairings for a round trip to give back the same values.
            AddMessage(AdminTags.ID, new StringElement(AdminId));
            AddMessage(AdminTags.TerminalDescription, new StringElement(Description));
            AddMessage(AdminTags.SerialNumber, new StringElement(SerialNumber));
            AddMessage(AdminTags.Model, new StringElement(Model));
            AddMessage(AdminTags.OrganizationId, new StringElement(OrganizationId));
            AddMessage(AdminTags.SupportLive, new BoolElement(supportLive));
            AddMessage(AdminTags.AssignedToUser, new BoolElement(assignedToUser));
        }

        /// <summary>
        /// Because this constructor is public, a message can be wrapped without the tag check that
        /// Convert performs.
        /// </summary>
        public NewTerminalRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.TerminalDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Password = GetElement<StringElement>(AdminTags.Password).Value;
            SerialNumber = GetElement<StringElement>(AdminTags.SerialNumber).Value;
            Model = GetElement<StringElement>(AdminTags.Model).Value;
            OrganizationId = GetElement<StringElement>(AdminTags.OrganizationId).Value;
            SupportLive = GetElement<BoolElement>(AdminTags.SupportLive).Value;
            AssignedToUser = GetElement<BoolElement>(AdminTags.AssignedToUser).Value;
        }

        public static NewTerminalRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewTerminalRequest ? null : new NewTerminalRequest(message);
        }
    }
}
