/*
 * Wraps the id of a newly created class. It is written as one StringElement under ClassId and read
 * back by the Message constructor. Convert guards decoding by the AdminCreateClassSuccess tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminCreateClassSuccess : DictionaryMessage
    {
        public string ClassId { get; }

        public AdminCreateClassSuccess(string classId)
            : base(AdminTags.AdminCreateClassSuccess)
        {
            ClassId = classId;
            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
        }

        public AdminCreateClassSuccess(Message message)
            : base(message)
        {
            ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
        }

        public static AdminCreateClassSuccess Convert(Message message)
        {
            // Returns null when the tag is not AdminCreateClassSuccess.
            return message.Tag == AdminTags.AdminCreateClassSuccess
                ? new AdminCreateClassSuccess(message)
                : null;
        }
    }
}
