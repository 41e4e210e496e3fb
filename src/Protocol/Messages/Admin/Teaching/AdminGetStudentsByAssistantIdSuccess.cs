/*
 * Returns two groups of student records for an assistant, Students and IdleStudents, each encoded
 * as its own list element. Outgoing instances materialize both sequences and encode them. Incoming
 * ones are decoded by converting each list entry back to a UserInfoMessage.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminGetStudentsByAssistantIdSuccess : DictionaryMessage
    {
        public IReadOnlyList<UserInfoMessage> Students { get; }

        public IReadOnlyList<UserInfoMessage> IdleStudents { get; }

        public AdminGetStudentsByAssistantIdSuccess(IEnumerable<UserInfoMessage> students, IEnumerable<UserInfoMessage> idleStudents)
			: base(AdminTags.AdminGetStudentsByAssistantIdResult)
		{
		    // Both inputs are enumerated exactly once here, and the list elements built afterwards
		    // are filled from these stored copies.
		    Students = students.ToList();
		    IdleStudents = idleStudents.ToList();

            var studentList = new ListElement();
            foreach (var student in Students)
            {
                studentList.AddMessage(student);
            }
            AddMessage(AdminTags.Students, studentList);

            var idleStudentList = new ListElement();
            foreach (var idleStudent in IdleStudents)
            {
                idleStudentList.AddMessage(idleStudent);
            }
            AddMessage(AdminTags.IdleStudents, idleStudentList);
        }

	    private AdminGetStudentsByAssistantIdSuccess(Message message)
			: base(message)
		{
            Students = GetElement<ListElement>(AdminTags.Students).Value.Select(UserInfoMessage.Convert).ToList();
            IdleStudents = GetElement<ListElement>(AdminTags.IdleStudents).Value.Select(UserInfoMessage.Convert).ToList();
        }

		/// <summary>
		/// The expected tag is AdminGetStudentsByAssistantIdResult, the same one the public
		/// constructor writes.
		/// </summary>
		public static new AdminGetStudentsByAssistantIdSuccess Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminGetStudentsByAssistantIdResult)
			{
				return null;
			}

			return new AdminGetStudentsByAssistantIdSuccess(message);
		}
	}
}
