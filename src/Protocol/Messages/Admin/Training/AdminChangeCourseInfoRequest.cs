/*
 * Carries an administrator's request to change the details of an existing course. It sends the
 * same fields as the course creation request, plus the course id under the ID tag. Each value is
 * kept in a property and written as a typed element under its tag; the parsing constructor and
 * Convert read the same tags back into the properties.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminChangeCourseInfoRequest : ClientRequestMessage
    {
        public string Id { get; }
        public string Name { get; }
        public string Information { get; }
        public float Price { get; }
        public DateTime StarTime { get; }
        public int Duration { get; }
        public DateTime Deadline { get; }
        public string TeacherId { get; }
        public string CoverToken { get; }
        public string AdminId { get; }
        public string TeacherName { get; }

        /// <summary>
        /// The parameter order differs from AdminApplyCourseRequest: the course id comes first and
        /// adminId comes last. Several neighbouring parameters are strings, so a call written for
        /// one constructor can compile against the other with values in the wrong places.
        /// </summary>
        public AdminChangeCourseInfoRequest(string id, string name, string information, float price, DateTime startTime, int duration, DateTime deadline, string teacherId,string teacherName, string coverToken,string adminId) : base(AdminTags.AdminChangeCourseInfoRequest)
        {
            Id = id;
            Name = name;
            Information = information;
            Price = price;
            StarTime = startTime;
            Duration = duration;
            Deadline = deadline;
            CoverToken = coverToken;
            TeacherId = teacherId;
            AdminId = adminId;
            TeacherName = teacherName;
            AddMessage(AdminTags.ID, new StringElement(id));
            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.Information, new StringElement(information));
            AddMessage(AdminTags.Price, new FloatElement(price));
            // As in the creation request, the start time uses the StarTime spelling for both the
            // property and the tag.
            AddMessage(AdminTags.StarTime, new DateTimeElement(startTime));
            AddMessage(AdminTags.Duration, new IntegerElement(duration));
            AddMessage(AdminTags.Deadline, new DateTimeElement(deadline));
            // The cover token travels under the Poster tag, and the teacher id on the next line
            // goes under the general UserId tag.
            AddMessage(AdminTags.Poster, new StringElement(coverToken));
            AddMessage(AdminTags.UserId, new StringElement(teacherId));
            // The AdminId tag is set here in addition to ID, so the two ids are kept apart only by
            // their tags.
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
            AddMessage(AdminTags.TeacherName, new StringElement(teacherName));
        }

        /// <summary>
        /// Public and without a tag check of its own; use Convert to get a null result for messages
        /// of another kind.
        /// </summary>
        public AdminChangeCourseInfoRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Information = GetElement<StringElement>(AdminTags.Information).Value;
            Price = GetElement<FloatElement>(AdminTags.Price).Value;
            StarTime = GetElement<DateTimeElement>(AdminTags.StarTime).Value;
            Duration = GetElement<IntegerElement>(AdminTags.Duration).Value;
            Deadline = GetElement<DateTimeElement>(AdminTags.Deadline).Value;
            TeacherId = GetElement<StringElement>(AdminTags.UserId).Value;
            CoverToken = GetElement<StringElement>(AdminTags.Poster).Value;
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
            TeacherName = GetElement<StringElement>(AdminTags.TeacherName).Value;
        }

        public new static AdminChangeCourseInfoRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminChangeCourseInfoRequest ? new AdminChangeCourseInfoRequest(message) : null;
        }
    }
}
