/*
 * Carries a request to create a user: login name, password, name parts, phone, email, the creating
 * admin's id, a list of application ids, and type, permission and role values. The building
 * constructor sets the properties, adds each scalar under its own tag and packs the application
 * ids as ApplicationId-tagged strings in one ListElement. The private message constructor reads
 * all of it back, and Convert returns null unless the tag is NewUser.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class NewUserRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Password { get; }

        public string LastName { get; }

        public string FirstName { get; }

        public string Phone { get; }

        public string Email { get; }

        public string CreateAdminId { get; }

        /// <summary>
        /// UserType and UserPermission are plain integers sent as they are, while RoleType is an
        /// enum converted to and from its int value.
        /// </summary>
        public int UserType { get; }

        public int UserPermission { get; }

        public IReadOnlyList<string> ApplicationIds { get; }

        public RoleType RoleType { get; }

        public NewUserRequest(string name, string password, string firstName, string lastName, string phone, string email, string adminId, IReadOnlyList<string> applicationIds, int userType,
                              int userPermission, RoleType roleType) : base(AdminTags.NewUser)
        {
            Name = name;
            Password = password;
            CreateAdminId = adminId;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            Email = email;
            UserType = userType;
            UserPermission = userPermission;
            RoleType = roleType;

            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.Password, new StringElement(password));
            AddMessage(AdminTags.LastName, new StringElement(lastName));
            AddMessage(AdminTags.FirstName, new StringElement(firstName));
            AddMessage(AdminTags.Phone, new StringElement(phone));
            AddMessage(AdminTags.Email, new StringElement(email));

            AddMessage(AdminTags.AdminId, new StringElement(adminId));
            AddMessage(AdminTags.UserType, new IntegerElement(userType));
            AddMessage(AdminTags.UserPermission, new IntegerElement(userPermission));
            AddMessage(AdminTags.RoleType, new IntegerElement((int)roleType));

            // The caller's list is kept by reference, not copied, so later changes the caller
            // makes to it show in ApplicationIds but not in the ListElement built below. A null
            // list throws NullReferenceException in the loop.
            ApplicationIds = applicationIds;
            var messages = new ListElement();
            foreach (var applicationId in ApplicationIds)
            {
                // For application ids "a" and "b" the list gets two ApplicationId entries. An
                // empty list still adds an empty ListElement, so a message built here always
                // carries the ApplicationIds tag.
                messages.AddMessage(AdminTags.ApplicationId, new StringElement(applicationId));
            }
            AddMessage(AdminTags.ApplicationIds, messages);
        }

        private NewUserRequest(Message message)
            : base(message)
        {
            CreateAdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Password = GetElement<StringElement>(AdminTags.Password).Value;
            LastName = GetElement<StringElement>(AdminTags.LastName).Value;
            FirstName = GetElement<StringElement>(AdminTags.FirstName).Value;
            Phone = GetElement<StringElement>(AdminTags.Phone).Value;
            Email = GetElement<StringElement>(AdminTags.Email).Value;
            UserType = GetElement<IntegerElement>(AdminTags.UserType).Value;
            UserPermission = GetElement<IntegerElement>(AdminTags.UserPermission).Value;

            // Unlike the building side, this side copies the entries into a new list; each entry
            // must be a StringElement or the cast throws.
            ApplicationIds = new List<string>(GetElement<ListElement>(AdminTags.ApplicationIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());

            // The integer is cast without checking that it names a defined RoleType member.
            RoleType = (RoleType)GetElement<IntegerElement>(AdminTags.RoleType).Value;
        }

        public static NewUserRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewUser ? null : new NewUserRequest(message);
        }
    }
}
