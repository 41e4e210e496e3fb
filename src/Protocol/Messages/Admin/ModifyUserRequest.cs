/*
 * Carries a request to change an existing user's details: the id, name parts, phone, email, a
 * permission value and a role. The building constructor keeps each value in a read-only property
 * and adds it under its own tag, with the two enums sent as integers. The message constructor
 * reads every tag back and casts the integers to the enums. Convert checks the tag first and
 * returns null for any other message.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class ModifyUserRequest : ClientRequestMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string LastName { get; }

        public string FirstName { get; }

        public string Phone { get; }

        public string Email { get; }

        public UserPermissions UserPermission { get; }

        public RoleType RoleType { get; }

        public ModifyUserRequest(string userId, string name, string firstName, string lastName, string phone, string email,
             UserPermissions userPermission, RoleType roleType) : base(AdminTags.ModifyUser)
        {
            Name = name;
            Id = userId;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            Email = email;
            UserPermission = userPermission;
            RoleType = roleType;

            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.ID, new StringElement(userId));
            AddMessage(AdminTags.LastName, new StringElement(lastName));
            AddMessage(AdminTags.FirstName, new StringElement(firstName));
            AddMessage(AdminTags.Phone, new StringElement(phone));
            AddMessage(AdminTags.Email, new StringElement(email));
            // Both enums go on the wire as their underlying int values; for example, a RoleType
            // member whose value is 2 is sent as the integer 2.
            AddMessage(AdminTags.UserPermission, new IntegerElement((int)userPermission));
            AddMessage(AdminTags.RoleType, new IntegerElement((int)roleType));
        }

        public ModifyUserRequest(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            LastName = GetElement<StringElement>(AdminTags.LastName).Value;
            FirstName = GetElement<StringElement>(AdminTags.FirstName).Value;
            Phone = GetElement<StringElement>(AdminTags.Phone).Value;
            Email = GetElement<StringElement>(AdminTags.Email).Value;
            // The casts back do not check the value, so an integer with no matching member still
            // becomes a UserPermissions or RoleType value.
            UserPermission = (UserPermissions)GetElement<IntegerElement>(AdminTags.UserPermission).Value;
            RoleType = (RoleType)GetElement<IntegerElement>(AdminTags.RoleType).Value;
        }

        public static ModifyUserRequest Convert(Message message)
        {
            return message.Tag != AdminTags.ModifyUser ? null : new ModifyUserRequest(message);
        }
    }
}
