/*
 * Describes one teacher for the admin side, with ids, names, an introduction and a small avatar
 * image as bytes. The sending constructor stores each value and writes the strings as
 * StringElements. The avatar is wrapped in a ByteBuffer inside a BufferElement. The Message
 * constructor reverses this, and Convert guards it by the AdminTeacherMessage tag. Unlike the
 * other messages here, the properties have public setters, so changing one after construction does
 * not change the encoded elements.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminTeacherMessage : DictionaryMessage
    {
        public string TeacherId { get; set; }

        public string TeacherName { get; set; }

        public string NickName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Introduction { get; set; }

        /// <summary>
        /// The avatar is never null after the sending constructor; a missing avatar becomes an
        /// empty array.
        /// </summary>
        public byte[] SmallAvatar { get; set; }

        public AdminTeacherMessage(string teacherId,
            string teacherName,
            string nickName,
            string firstName,
            string lastName,
            string introduction,
            byte[] smallAvatar)
            : base(AdminTags.AdminTeacherMessage)
        {
            TeacherId = teacherId;
            TeacherName = teacherName;
            NickName = nickName;
            FirstName = firstName;
            LastName = lastName;
            Introduction = introduction;
            // A null avatar is replaced with a zero-length array so that ByteBuffer always
            // receives an array to wrap.
            SmallAvatar = smallAvatar ?? new byte[0];
            AddMessage(AdminTags.TeacherId, new StringElement(TeacherId));
            AddMessage(AdminTags.TeacherName, new StringElement(TeacherName));
            AddMessage(AdminTags.NickName, new StringElement(NickName));
            AddMessage(AdminTags.FirstName, new StringElement(FirstName));
            AddMessage(AdminTags.LastName, new StringElement(LastName));
            AddMessage(AdminTags.Introduction, new StringElement(Introduction));
            // The bytes are wrapped in a ByteBuffer so they can travel as a BufferElement, and the
            // reading side gets them back with GetBytes.
            AddMessage(AdminTags.SmallAvatar, new BufferElement(new ByteBuffer(SmallAvatar)));
        }

        public AdminTeacherMessage(Message message)
            :base(message)
        {
            TeacherId = GetElement<StringElement>(AdminTags.TeacherId).Value;
            TeacherName = GetElement<StringElement>(AdminTags.TeacherName).Value;
            NickName = GetElement<StringElement>(AdminTags.NickName).Value;
            FirstName = GetElement<StringElement>(AdminTags.FirstName).Value;
            LastName = GetElement<StringElement>(AdminTags.LastName).Value;
            Introduction = GetElement<StringElement>(AdminTags.Introduction).Value;
            // GetBytes turns the received buffer back into a byte array; an avatar sent empty
            // comes back with length zero.
            SmallAvatar = GetElement<BufferElement>(AdminTags.SmallAvatar).Value.GetBytes();
        }

        public static AdminTeacherMessage Convert(Message message)
        {
            // Returns null when the tag is not AdminTeacherMessage.
            return message.Tag == AdminTags.AdminTeacherMessage
                ? new AdminTeacherMessage(message)
                : null;
        }
    }

}
