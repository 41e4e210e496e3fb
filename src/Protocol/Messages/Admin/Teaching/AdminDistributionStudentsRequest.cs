/*
 * Asks for a set of students in a class and course to be assigned to an assistant, sent as a
 * client request. The class, course and assistant ids go out as single string elements, and the
 * student ids go out as one list element. Decoding reads them back by the same tags.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminDistributionStudentsRequest : ClientRequestMessage
    {
	    public string ClassId { get; set; }

        public string CourseId { get; set; }

        public string AssistantId { get; set; }

        public IEnumerable<string> StudentIds { get; set; }

        public AdminDistributionStudentsRequest(string classId, string courseId, string assistantId, IEnumerable<string> studentIds)
			: base(AdminTags.AdminDistributionStudentsRequest)
		{
		    ClassId = classId;
            CourseId = courseId;
            AssistantId = assistantId;

            // The elements are written once from the values given here; assigning the settable
            // properties afterwards changes only the properties, not the encoded message.
            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
            AddMessage(AdminTags.CourseId, new StringElement(CourseId));
            AddMessage(AdminTags.AssistantId, new StringElement(AssistantId));

            // The caller's sequence is materialized once, so the loop below and the property see
            // the same ids.
            StudentIds = studentIds.ToList();
            var studentIdList = new ListElement();
		    foreach (var id in StudentIds)
		    {
		        // Each id becomes a StringElement entry tagged ID; the decoder casts every entry
		        // back to StringElement, so entries must stay strings.
		        studentIdList.AddMessage(AdminTags.ID, new StringElement(id));
		    }
	        AddMessage(AdminTags.StudentIds, studentIdList);
        }

		private AdminDistributionStudentsRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
            AssistantId = GetElement<StringElement>(AdminTags.AssistantId).Value;

		    StudentIds = GetElement<ListElement>(AdminTags.StudentIds).Value.Select(x => ((StringElement) x.Element).Value).ToArray();
        }

		public static new AdminDistributionStudentsRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminDistributionStudentsRequest)
			{
				return null;
			}

			return new AdminDistributionStudentsRequest(message);
		}
	}
}
