/*
 * Carries a user group's id, name, description, creation time and member names under the
 * UserGroupInfo tag. Each property is set next to the element written for it, and Convert or the
 * public parsing constructor reads the same tags back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class UserGroupInfoMessage : DictionaryMessage
    {
        public string Id { get; }
        public string Name { get; }
        public string Description { get; }
        public DateTime CreateTime { get; }
        public IReadOnlyList<string> UserNames { get; }

        public UserGroupInfoMessage(string id, string name, string description, DateTime createTime, string[] userNames) : base(AdminTags.UserGroupInfo)
        {
            Id = id;
            AddMessage(AdminTags.ID, new StringElement(id));
            Name = name;
            AddMessage(AdminTags.Name, new StringElement(name));
            Description = description;
            AddMessage(AdminTags.ApplyDescription, new StringElement(description));
            CreateTime = createTime;
            AddMessage(AdminTags.CreateTime, new DateTimeElement(createTime));
            // Copies the member names into the property, then writes each as an entry tagged
            // UserId inside the UserNames list. For ["u1", "u2"] that gives two entries in that
            // order, and an empty array still writes an empty list.
            UserNames = new List<string>(userNames);
            var userList = new ListElement();
            foreach (var userName in userNames)
            {
                userList.AddMessage(AdminTags.UserId, new StringElement(userName));
            }
            AddMessage(AdminTags.UserNames, userList);
        }

        /// <summary>
        /// Unlike the other message classes, this parsing constructor is public, so it can be
        /// called directly without the tag check that Convert makes.
        /// </summary>
        public UserGroupInfoMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            // Only each entry's element is read and cast to StringElement, so the UserId entry tag
            // is not checked and list order is kept.
            UserNames = new List<string>(GetElement<ListElement>(AdminTags.UserNames).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static UserGroupInfoMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.UserGroupInfo)
                return null;
            return new UserGroupInfoMessage(message);
        }
    }
}
