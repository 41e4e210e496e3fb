/*
 * Carries a user's id and name together with the ids of that user's organizations and terminals.
 * The two id arrays are sent as list elements, one string entry per id. The sending constructor
 * keeps copies of the arrays as read-only lists, and the private parsing constructor, reached
 * through Convert, rebuilds those lists from the received elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class UserWithExtendMessage : DictionaryMessage
    {
        public string Id { get; }
        public string Name { get; }
        public IReadOnlyList<string> OrganizationIds { get; }
        public IReadOnlyList<string> TerminalIds { get; }

        public UserWithExtendMessage(string id, string name, string[] organizationIds, string[] terminalIds) : base(AdminTags.UserInfoWithExtend)
        {
            Id = id;
            AddMessage(AdminTags.ID, new StringElement(Id));
            Name = name;
            AddMessage(AdminTags.Name, new StringElement(name));
            // The array is copied into a new list, so later changes to the caller's array do not
            // reach the property. A null array throws here before any list element is built.
            OrganizationIds = new List<string>(organizationIds);
            ListElement list = new ListElement();
            // For example, organizationIds {"a", "b"} gives a list element with two entries, each
            // under the OrganizationId tag.
            foreach (var item in organizationIds)
            {
                list.AddMessage(AdminTags.OrganizationId, new StringElement(item));
            }
            AddMessage(AdminTags.OrganizationIds, list);
            TerminalIds = new List<string>(terminalIds);
            ListElement terminalList = new ListElement();
            foreach (var item in terminalIds)
            {
                terminalList.AddMessage(AdminTags.TerminalId, new StringElement(item));
            }
            AddMessage(AdminTags.TerminalIds, terminalList);
        }

        UserWithExtendMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            // Entries are cast straight to StringElement and their per-entry tags are not checked.
            // Organization and terminal ids are told apart only by which list they sit in.
            OrganizationIds = new List<string>(GetElement<ListElement>(AdminTags.OrganizationIds).Value.Select(x =>
            {
                return ((StringElement)x.Element).Value;
            }).ToArray());
            TerminalIds = new List<string>(GetElement<ListElement>(AdminTags.TerminalIds).Value.Select(x =>
            {
                return ((StringElement)x.Element).Value;
            }).ToArray());
        }

        public static UserWithExtendMessage Convert(Message message)
        {
            return message.Tag == AdminTags.UserInfoWithExtend ? new UserWithExtendMessage(message) : null;
        }
    }
}
