/*
 * Carries an administrator's request to create a course. The sending constructor keeps every value
 * in a property and writes each one as a typed element under its own tag. The parsing constructor
 * reads the same tags back, so a request built on one side and converted on the other gives the
 * same property values. Convert gives null for a message with any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminApplyCourseRequest : ClientRequestMessage
    {
        public string AdminId { get; }
        public string Name { get; }
        public string Information { get; }
        public float Price { get; }
        public DateTime StarTime { get; }
        public int Duration { get; }
        public DateTime Deadline { get; }
        public string TeacherId { get; }
        public string CoverToken { get; }
        public string TeacherName { get; }

        /// <summary>
        /// The last three parameters are all strings (teacherId, teacherName, coverToken), so
        /// swapping them at a call site still compiles but sends the values under the wrong tags.
        /// </summary>
        public AdminApplyCourseRequest(string adminId, string name, string information, float price, DateTime startTime, int duration, DateTime deadline, string teacherId, string teacherName,string coverToken) : base(AdminTags.AdminApplyCourseRequest)
        {
            AdminId = adminId;
            Name = name;
            Information = information;
            Price = price;
            StarTime = startTime;
            Duration = duration;
            Deadline = deadline;
            CoverToken = coverToken;
            TeacherId = teacherId;
            TeacherName = teacherName;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.Information, new StringElement(information));
            AddMessage(AdminTags.Price, new FloatElement(price));
            // The start time is both stored and tagged as StarTime, and the parsing constructor
            // uses that same spelling.
            AddMessage(AdminTags.StarTime, new DateTimeElement(startTime));
            AddMessage(AdminTags.Duration, new IntegerElement(duration));
            AddMessage(AdminTags.Deadline, new DateTimeElement(deadline));
            // The cover token travels under the Poster tag rather than a tag of its own name.
            AddMessage(AdminTags.Poster, new StringElement(coverToken));
            // The teacher id is written under the general UserId tag, and the parsing constructor
            // reads TeacherId back from that tag.
            AddMessage(AdminTags.UserId, new StringElement(teacherId));
            AddMessage(AdminTags.TeacherName, new StringElement(teacherName));
        }

        /// <summary>
        /// Public, so it can be called without the tag check that Convert makes; each property is
        /// read by tag, not by position.
        /// </summary>
        public AdminApplyCourseRequest(Message message) : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Information = GetElement<StringElement>(AdminTags.Information).Value;
            Price = GetElement<FloatElement>(AdminTags.Price).Value;
            StarTime = GetElement<DateTimeElement>(AdminTags.StarTime).Value;
            Duration = GetElement<IntegerElement>(AdminTags.Duration).Value;
            Deadline = GetElement<DateTimeElement>(AdminTags.Deadline).Value;
            TeacherId = GetElement<StringElement>(AdminTags.UserId).Value;
            CoverToken = GetElement<StringElement>(AdminTags.Poster).Value;
            TeacherName = GetElement<StringElement>(AdminTags.TeacherName).Value;
        }

        public new static AdminApplyCourseRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminApplyCourseRequest ? new AdminApplyCourseRequest(message) : null;
        }
    }
}
