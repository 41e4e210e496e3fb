/*
 * Carries an admin's id and display name as a dictionary message tagged AdminInfo. It is built
 * either from values for sending or from a received message, whose ID and Name elements are read
 * back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Remedical
{
	internal class AdminNameMessage : DictionaryMessage
	{
		public string Id { get; }

		public string Name { get; }

		/// <summary>
		/// The parameter order is name then id, the reverse of the property order, so positional
		/// callers must pass the name first.
		/// </summary>
		public AdminNameMessage(string name,string id)
			: base(AdminTags.AdminInfo)
		{
			Id = id;
			AddMessage(AdminTags.ID, new StringElement(id));
			Name = name;
			AddMessage(AdminTags.Name, new StringElement(name));
		}

		private AdminNameMessage(Message message)
			: base(message)
		{
			Id = GetElement<StringElement>(AdminTags.ID).Value;
			Name = GetElement<StringElement>(AdminTags.Name).Value;
		}
		/// <summary>
		/// Returns null when the tag is not AdminInfo; only matching messages reach the private
		/// decoding constructor.
		/// </summary>
		public static new AdminNameMessage Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminInfo)
			{
				return null;
			}

			return new AdminNameMessage(message);
		}
	}
}
