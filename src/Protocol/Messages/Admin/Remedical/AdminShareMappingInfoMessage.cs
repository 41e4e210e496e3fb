/*
 * Records a share mapping between a sharing admin and a receiving admin, with an id, description
 * and creation time, as a dictionary message tagged AdminShareMapping. Values go out through the
 * public constructor, which sets each property and writes a matching element. They come back
 * through Convert, whose private constructor reads the same seven tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Remedical
{
	internal class AdminShareMappingInfoMessage : DictionaryMessage
	{
		public string Id { get; }

		public string Description { get; }

		public DateTime CreateTime { get; }

		public string ShareAdminId { get; }

		public string ShareAdminName { get; }

		public string ReceiveAdminId { get; }

		public string ReceiveAdminName { get; }

		public AdminShareMappingInfoMessage(string id, DateTime createTime, string shareAdminId, string shareAdminName, string receiveAdminId, string receiveAdminName, string desc)
			: base(AdminTags.AdminShareMapping)
		{
			Id = id;
			AddMessage(AdminTags.ID, new StringElement(id));
			Description = desc;
			// The description is carried under the ApplyDescription tag, which the decoding
			// constructor reads back into Description.
			AddMessage(AdminTags.ApplyDescription, new StringElement(desc));

			CreateTime = createTime;
			// CreateTime was assigned on the line above, so the element gets the same value as the
			// createTime argument.
			AddMessage(AdminTags.CreateTime, new DateTimeElement(CreateTime));
			ShareAdminId = shareAdminId;
			AddMessage(AdminTags.ShareAdminId, new StringElement(shareAdminId));
			ShareAdminName = shareAdminName;
			AddMessage(AdminTags.ShareAdminName, new StringElement(shareAdminName));
			ReceiveAdminId = receiveAdminId;
			AddMessage(AdminTags.ReceiveAdminId, new StringElement(receiveAdminId));
			ReceiveAdminName = receiveAdminName;
			AddMessage(AdminTags.ReceiveAdminName, new StringElement(receiveAdminName));
		}

		private AdminShareMappingInfoMessage(Message message)
			: base(message)
		{
			Id = GetElement<StringElement>(AdminTags.ID).Value;
			Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
			CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
			ShareAdminId = GetElement<StringElement>(AdminTags.ShareAdminId).Value;
			ShareAdminName = GetElement<StringElement>(AdminTags.ShareAdminName).Value;
			ReceiveAdminId = GetElement<StringElement>(AdminTags.ReceiveAdminId).Value;
			ReceiveAdminName = GetElement<StringElement>(AdminTags.ReceiveAdminName).Value;
		}

		/// <summary>
		/// Returns null for any other tag, so a mismatched message never reaches the decoding
		/// constructor.
		/// </summary>
		public static new AdminShareMappingInfoMessage Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminShareMapping)
			{
				return null;
			}
			return new AdminShareMappingInfoMessage(message);
		}
	}
}
