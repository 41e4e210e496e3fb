/*
 * Describes one training course for the admin side, including price, state, start time, duration,
 * deadline, apply state, teacher name, creation time, poster and student count. The sending
 * constructor takes state and apply state as plain ints and casts them to the enums for the
 * properties. It writes the original ints to the message. The Message constructor reads every tag
 * back and casts the ints again. Convert decodes only messages tagged AdminCourseMessage. Other
 * messages in this folder embed or list it.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminCourseMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string Information { get; }

        public float Price { get; }

        public CourseState State { get; }

        public DateTime StarTime { get; }

        public int Duration { get; }

        public DateTime Deadline { get; }

        public ApplyState ApplyState { get; }

        public string TeacherName { get; }

        public DateTime CreateTime { get; }

        public string Poster { get; }

        public int StudentsCount { get; }

        /// <summary>
        /// The parameters state and applyState are ints, so callers pass enum numbers; whatever int
        /// is given reaches the message unchanged.
        /// </summary>
        public AdminCourseMessage(string id, string name, string information, float price, int state, DateTime startTime, int duration, DateTime deadline, int applyState, string teacherName, DateTime createTime, string poster, int studentsCount)
             : base(AdminTags.AdminCourseMessage)
        {
            Id = id;
            Name = name;
            Information = information;
            Price = price;
            // The cast does not check the range; for example, 7 becomes CourseState 7 even if no
            // member has that value.
            State = (CourseState) state;
            StarTime = startTime;
            Duration = duration;
            Deadline = deadline;
            ApplyState = (ApplyState) applyState;
            TeacherName = teacherName;
            CreateTime = createTime;
            Poster = poster;
            StudentsCount = studentsCount;
            AddMessage(AdminTags.ID, new StringElement(Id));
            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.Information, new StringElement(Information));
            AddMessage(AdminTags.Price, new FloatElement(Price));
            // The raw int parameter is written, not the enum property; both carry the same number
            // after the cast above.
            AddMessage(AdminTags.State, new IntegerElement(state));
            // The property and tag are spelled StarTime, so the reading side must use the same
            // tag.
            AddMessage(AdminTags.StarTime, new DateTimeElement(StarTime));
            AddMessage(AdminTags.Duration, new IntegerElement(Duration));
            AddMessage(AdminTags.Deadline, new DateTimeElement(Deadline));
            AddMessage(AdminTags.ApplyState, new IntegerElement(applyState));
            AddMessage(AdminTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(AdminTags.Poster, new StringElement(Poster));
            // The teacher name is stored under the AccountName tag rather than TeacherName, and
            // the reading constructor looks for the same tag.
            AddMessage(AdminTags.AccountName, new StringElement(teacherName));
            AddMessage(AdminTags.StudentsCount, new IntegerElement(StudentsCount));
        }

        /// <summary>
        /// Public, unlike most reading constructors here, so code holding a Message can build this
        /// type without the tag check in Convert.
        /// </summary>
        public AdminCourseMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Information = GetElement<StringElement>(AdminTags.Information).Value;
            Price = GetElement<FloatElement>(AdminTags.Price).Value;
            State = (CourseState) GetElement<IntegerElement>(AdminTags.State).Value;
            StarTime = GetElement<DateTimeElement>(AdminTags.StarTime).Value;
            Duration = GetElement<IntegerElement>(AdminTags.Duration).Value;
            Deadline = GetElement<DateTimeElement>(AdminTags.Deadline).Value;
            ApplyState = (ApplyState) GetElement<IntegerElement>(AdminTags.ApplyState).Value;
            // TeacherName is filled from AccountName, matching where the sending constructor put
            // it.
            TeacherName = GetElement<StringElement>(AdminTags.AccountName).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            Poster = GetElement<StringElement>(AdminTags.Poster).Value;
            StudentsCount = GetElement<IntegerElement>(AdminTags.StudentsCount).Value;
        }

        public static AdminCourseMessage Convert(Message message)
        {
            // Returns null for other tags. The list and find messages pass list entries through
            // this method, so a wrong tag there gives a null course.
            return message.Tag == AdminTags.AdminCourseMessage
                ? new AdminCourseMessage(message)
                : null;
        }
    }
}
