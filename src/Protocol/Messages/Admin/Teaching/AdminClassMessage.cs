/*
 * Describes one class for the admin side, with its id, name, description, state, creation time,
 * student count and teacher name. The public constructor stores each value and writes it under its
 * own tag. The private constructor reads those tags back from a received Message. Convert only
 * builds the object when the outer tag is AdminClassMessage. Every property is get-only, so the
 * decoded values and the encoded elements stay in step after construction.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminClassMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string Description { get; }

        public ClassState State { get; }

        public DateTime CreateTime { get; }

        public int StudentsCount { get; }

        public string TeacherName { get; }

        public AdminClassMessage(string id, string name, string description, ClassState state, DateTime createTime, int studentsCount, string teacherName)
            : base(AdminTags.AdminClassMessage)
        {
            Id = id;
            Name = name;
            Description = description;
            State = state;
            CreateTime = createTime;
            StudentsCount = studentsCount;
            TeacherName = teacherName;
            AddMessage(AdminTags.ID, new StringElement(Id));
            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.Description, new StringElement(Description));
            // The enum travels as its underlying int. For example, a State whose value is 2 is
            // sent as IntegerElement(2).
            AddMessage(AdminTags.State, new IntegerElement((int) State));
            AddMessage(AdminTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(AdminTags.StudentsCount, new IntegerElement(StudentsCount));
            AddMessage(AdminTags.TeacherName, new StringElement(TeacherName));
        }

        /// <summary>
        /// Reachable only through Convert, which has already checked the message tag.
        /// </summary>
        AdminClassMessage(Message message)
            :base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Description = GetElement<StringElement>(AdminTags.Description).Value;
            // The int is cast back to ClassState without a range check, so an unknown number
            // becomes an unnamed enum value rather than an error.
            State = (ClassState) GetElement<IntegerElement>(AdminTags.State).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            StudentsCount = GetElement<IntegerElement>(AdminTags.StudentsCount).Value;
            TeacherName = GetElement<StringElement>(AdminTags.TeacherName).Value;
        }

        public static AdminClassMessage Convert(Message message)
        {
            // Returns null on a mismatched tag.
            return message.Tag == AdminTags.AdminClassMessage
                ? new AdminClassMessage(message)
                : null;
        }
    }
}
