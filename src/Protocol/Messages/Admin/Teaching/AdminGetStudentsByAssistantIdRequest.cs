/*
 * Asks for the students linked to one assistant within a class and course. The three ids are
 * stored in properties and written as string elements in the constructor; decoding reads the same
 * three tags back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminGetStudentsByAssistantIdRequest : ClientRequestMessage
    {
        public string ClassId { get; }

        public string CourseId { get; set; }

        public string AssistantId { get; set; }

        public AdminGetStudentsByAssistantIdRequest(string classId, string courseId, string assistantId)
			: base(AdminTags.AdminGetStudentsByAssistantIdRequest)
		{
		    ClassId = classId;
            CourseId = courseId;
            AssistantId = assistantId;

            // Elements are written from the values at construction; later assignments to the
            // settable CourseId or AssistantId leave the encoded message unchanged.
            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
            AddMessage(AdminTags.CourseId, new StringElement(CourseId));
            AddMessage(AdminTags.AssistantId, new StringElement(AssistantId));
        }

		private AdminGetStudentsByAssistantIdRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
            AssistantId = GetElement<StringElement>(AdminTags.AssistantId).Value;
        }

		/// <summary>
		/// Returns null unless the tag is AdminGetStudentsByAssistantIdRequest.
		/// </summary>
		public static new AdminGetStudentsByAssistantIdRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminGetStudentsByAssistantIdRequest)
			{
				return null;
			}

			return new AdminGetStudentsByAssistantIdRequest(message);
		}
	}
}
