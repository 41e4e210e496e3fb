/*
 * Carries the profile of one user as a dictionary message: identity, names, contact data, creator,
 * permissions and role type. The public constructor writes each value under its tag, and enum
 * values are sent as integers. The private parsing constructor is reached only through Convert,
 * which checks the UserInfo tag and returns null for any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Admin;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class UserInfoMessage : DictionaryMessage
    {
        public string Id { get; }
        public DateTime CreateTime { get; }
        public string Name { get; }
        public string LastName { get; }
        public string FirstName { get; }
        public string Phone { get; }
        public string Email { get; }
        public string Creator { get; }
        public UserPermissions UserPermission { get; }

        public RoleType RoleType { get; }

        /// <summary>
        /// The parameter order (name, lastName, firstName, phone, email, then id) is not the order
        /// of the properties. Because the first five are all strings, a misordered call still
        /// compiles.
        /// </summary>
        public UserInfoMessage(string name, string lastName, string firstName, string phone, string email, string id, DateTime createTime, string createAdmin, Alsaren.miviVel.Protocol.Infrastructures.UserPermissions userPermission, Alsaren.miviVel.Protocol.Infrastructures.RoleType roleType) : base(AdminTags.UserInfo)
        {
            Id = id;
            CreateTime = createTime;
            Name = name;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            Email = email;
            Creator = createAdmin;
            UserPermission = userPermission;
            RoleType = roleType;

            AddMessage(AdminTags.ID, new StringElement(Id));
            AddMessage(AdminTags.CreateTime, new DateTimeElement(createTime));
            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.LastName, new StringElement(lastName));
            AddMessage(AdminTags.FirstName, new StringElement(firstName));
            AddMessage(AdminTags.Phone, new StringElement(phone));
            AddMessage(AdminTags.Email, new StringElement(email));
            // The creator is written under the AccountName tag, and the parsing constructor reads
            // Creator back from that tag.
            AddMessage(AdminTags.AccountName, new StringElement(createAdmin));
            // Both enums are sent as their underlying integers, and the parsing constructor casts
            // them back without checking them. A number that matches no defined member still
            // becomes an enum value.
            AddMessage(AdminTags.UserPermission, new IntegerElement((int)userPermission));
            AddMessage(AdminTags.RoleType, new IntegerElement((int)roleType));
        }

        UserInfoMessage(Message message) : base(message)
        {
            // Every property is read by its tag, so the order of these reads does not have to
            // match the order used when the message was built.
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            LastName = GetElement<StringElement>(AdminTags.LastName).Value;
            FirstName = GetElement<StringElement>(AdminTags.FirstName).Value;
            Phone = GetElement<StringElement>(AdminTags.Phone).Value;
            Email = GetElement<StringElement>(AdminTags.Email).Value;
            Creator = GetElement<StringElement>(AdminTags.AccountName).Value;
            UserPermission = (UserPermissions)GetElement<IntegerElement>(AdminTags.UserPermission).Value;
            RoleType = (RoleType)GetElement<IntegerElement>(AdminTags.RoleType).Value;
        }

        public static UserInfoMessage Convert(Message message)
        {
            return message.Tag == AdminTags.UserInfo ? new UserInfoMessage(message) : null;
        }
    }
}
