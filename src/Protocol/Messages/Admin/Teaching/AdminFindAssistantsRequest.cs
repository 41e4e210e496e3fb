/*
 * Asks for the assistants of one class. It carries only the class id under the ClassId tag and
 * reads it back by the same tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
	internal class AdminFindAssistantsRequest : ClientRequestMessage
    {
        public string ClassId { get; }

		public AdminFindAssistantsRequest(string classId)
			: base(AdminTags.AdminFindAssistantsRequest)
		{
		    ClassId = classId;

            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
        }

		/// <summary>
		/// Unlike Convert, this public constructor does not check the tag before reading ClassId.
		/// </summary>
		public AdminFindAssistantsRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
        }

		/// <summary>
		/// Returns null for any tag other than AdminFindAssistantsRequest.
		/// </summary>
		public static new AdminFindAssistantsRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindAssistantsRequest)
			{
				return null;
			}

			return new AdminFindAssistantsRequest(message);
		}
	}
}
