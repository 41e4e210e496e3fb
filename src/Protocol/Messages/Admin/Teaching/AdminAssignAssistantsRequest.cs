/*
 * Builds and reads the message that asks the server to attach assistants to a class within a
 * course. The first constructor fills the properties and adds matching tagged elements for
 * sending. The second restores the same properties from a received Message by those tags. Convert
 * is the way in for incoming messages.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminAssignAssistantsRequest : ClientRequestMessage
    {
        public string ClassId { get; set; }

        public string CourseId { get; set; }

        public IEnumerable<string> AssistantIds { get; set; }

        public AdminAssignAssistantsRequest(string classId, string courseId, IEnumerable<string> assistantIds)
            : base(AdminTags.AdminAssignAssistantsRequest)
        {
            ClassId = classId;
            CourseId = courseId;
            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
            AddMessage(AdminTags.CourseId, new StringElement(CourseId));
            // The ids are materialized once, so the property and the encoded ListElement hold the
            // same items; each id becomes an ID-tagged entry.
            AssistantIds = assistantIds.ToList();
            var list = new ListElement();
            foreach (var assistantId in AssistantIds)
            {
                list.AddMessage(AdminTags.ID, new StringElement(assistantId));
            }
            AddMessage(AdminTags.AssistantIds, list);
        }

        public AdminAssignAssistantsRequest(Message message)
            : base(message)
        {
            ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
            // Each list entry's Element is cast to StringElement, so an entry of any other element
            // type throws InvalidCastException here.
            AssistantIds = GetElement<ListElement>(AdminTags.AssistantIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static AdminAssignAssistantsRequest Convert(Message message)
        {
            // A message with any other tag yields null rather than an exception, so callers can
            // try several Convert methods in turn.
            return message.Tag == AdminTags.AdminAssignAssistantsRequest
                ? new AdminAssignAssistantsRequest(message)
                : null;
        }
    }
}
