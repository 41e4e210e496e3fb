/*
 * Describes one admin share record: its id, the sharing admin's id and name, a creation time, and
 * the organizations and terminals being shared. The public constructor stores each value in a
 * property and also writes it as a tagged element. The private constructor, reached through
 * Convert, reads the same tags back, so the tags used in both must stay paired. Nested
 * organization and terminal messages travel inside list elements and are rebuilt with their own
 * Convert methods.
 */
using Alsaren.IUS.Common.Transfer;
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Remedical
{
	internal class AdminShareInfoMessage : DictionaryMessage
	{
		public string Id { get; }

		public string AdminId { get; }

		public string AdminName { get; }

		public DateTime CreateTime { get; }

		public IReadOnlyList<OrganBaseInfoMessage> ShareOrganizations { get; }

		public IReadOnlyList<TerminalBaseInfoMessage> ShareTerminals { get; }

		public AdminShareInfoMessage(string id, string adminId, DateTime createTime, string adminName, IEnumerable<OrganBaseInfoMessage> organizationInfoMessages, IEnumerable<TerminalBaseInfoMessage> terminalInfoMessages)
			: base(AdminTags.AdminShare)
		{
			Id = id;
			AddMessage(AdminTags.ID, new StringElement(id));
			AdminId = adminId;
			AddMessage(AdminTags.AdminId, new StringElement(adminId));
			AdminName = adminName;
			// The admin name is written under the AccountName tag, and the decoding constructor
			// reads it from that same tag.
			AddMessage(AdminTags.AccountName, new StringElement(adminName));
			CreateTime = createTime;
			AddMessage(AdminTags.CreateTime, new DateTimeElement(createTime));
			// Materializing the sequence once means the caller's enumerable is walked a single
			// time, and the property and the encoded list hold the same items.
			var orgaMsgs = organizationInfoMessages.ToList();
			ShareOrganizations = orgaMsgs;
			var tempOrgaMsgs = new ListElement();
			foreach (var orgaMsg in orgaMsgs)
			{
				tempOrgaMsgs.AddMessage(orgaMsg);
			}
			AddMessage(AdminTags.Organizations, tempOrgaMsgs);

			var terminalMsgs = terminalInfoMessages.ToList();
			ShareTerminals = terminalMsgs;
			var tempTerminalMsgs = new ListElement();
			foreach (var terminalMsg in terminalMsgs)
			{
				tempTerminalMsgs.AddMessage(terminalMsg);
			}
			AddMessage(AdminTags.Terminals, tempTerminalMsgs);
		}

		private AdminShareInfoMessage(Message message)
			: base(message)
		{
			Id = GetElement<StringElement>(AdminTags.ID).Value;
			AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
			AdminName = GetElement<StringElement>(AdminTags.AccountName).Value;
			CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
			// Terminals are decoded before organizations; the two lists sit under separate tags,
			// so this order has no effect on the result.
			ShareTerminals = new List<TerminalBaseInfoMessage>(GetElement<ListElement>(AdminTags.Terminals).Value.Select(TerminalBaseInfoMessage.Convert).ToArray());
			ShareOrganizations = new List<OrganBaseInfoMessage>(GetElement<ListElement>(AdminTags.Organizations).Value.Select(OrganBaseInfoMessage.Convert).ToArray());
		}
		public static new AdminShareInfoMessage Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminShare)
			{
				return null;
			}

			return new AdminShareInfoMessage(message);
		}
	}
}
