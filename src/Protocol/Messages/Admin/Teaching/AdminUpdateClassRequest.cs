/*
 * Requests a change to a class's name and description, identified by its class id. The constructor
 * sets the three properties and writes each as a string element. Convert checks the
 * AdminUpdateClassRequest tag and, on a match, reads the same three tags back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminUpdateClassRequest : ClientRequestMessage
    {
        public string ClassId { get; }

		public string Name { get; }

		public string Description { get; }

		public AdminUpdateClassRequest(string classId, string name, string description)
			: base(AdminTags.AdminUpdateClassRequest)
		{
		    ClassId = classId;
            Name = name;
            Description = description;

            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.Description, new StringElement(Description));
        }

		/// <summary>
		/// Reached only through Convert, so the tag is already known to match.
		/// </summary>
		private AdminUpdateClassRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
			Name = GetElement<StringElement>(AdminTags.Name).Value;
			Description = GetElement<StringElement>(AdminTags.Description).Value;
        }

		public static new AdminUpdateClassRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminUpdateClassRequest)
			{
				return null;
			}

			return new AdminUpdateClassRequest(message);
		}
	}
}
