/*
 * Builds and reads the message that assigns students to a group of a class within a course.
 * Sending writes ClassId, CourseId and GroupId as strings and the student ids as a list of ID
 * entries. The private reading constructor rebuilds the properties from those tags. Only Convert
 * can reach it from outside.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminAssignStudentsRequest : ClientRequestMessage
    {
        public string ClassId { get; set; }

        public string CourseId { get; set; }

        public string GroupId { get; set; }

        public IEnumerable<string> StudentIds { get; set; }

        public AdminAssignStudentsRequest(string classId, string courseId, string groupId, IEnumerable<string> studentIds)
            : base(AdminTags.AdminAssignStudentsRequest)
        {
            ClassId = classId;
            CourseId = courseId;
            GroupId = groupId;
            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
            AddMessage(AdminTags.CourseId, new StringElement(CourseId));
            AddMessage(AdminTags.GroupId, new StringElement(GroupId));
            // The student ids are copied once, so the property and the encoded list cannot drift
            // apart if the caller's sequence is lazy.
            StudentIds = studentIds.ToList();
            var list = new ListElement();
            foreach (var studentId in StudentIds)
            {
                list.AddMessage(AdminTags.ID, new StringElement(studentId));
            }
            AddMessage(AdminTags.StudentIds, list);
        }

        /// <summary>
        /// Private, so a received Message reaches this type only through Convert, which checks the
        /// tag first.
        /// </summary>
        AdminAssignStudentsRequest(Message message)
            : base(message)
        {
            ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
            GroupId = GetElement<StringElement>(AdminTags.GroupId).Value;
            // Reads the list back as an array of the strings held by each entry's StringElement.
            StudentIds = GetElement<ListElement>(AdminTags.StudentIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static AdminAssignStudentsRequest Convert(Message message)
        {
            // Returns null on any other tag.
            return message.Tag == AdminTags.AdminAssignStudentsRequest
                ? new AdminAssignStudentsRequest(message)
                : null;
        }
    }
}
